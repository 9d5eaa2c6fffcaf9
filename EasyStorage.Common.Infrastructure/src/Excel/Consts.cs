/*
 * Exposes one shared limit, MaxNumberOfEntities, which returns 10000 on every read.
 */
namespace EasyStorage.Common.Infrastructure.Excel
{
    public class Consts
    {
        public static int MaxNumberOfEntities => 10000;
    }
}
