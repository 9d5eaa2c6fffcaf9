/*
 * Fixed id, type code and symbol for the default contractor record.
 */
namespace EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.XL.Consts;

internal class DefaultContractorConsts
{
    public const int Id = 0;
    public const int Typ = 16;
    public const string Symbol = "JEDNORAZOWY";
}
