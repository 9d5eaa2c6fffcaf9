/*
 * Holds the application name as a compile-time constant string.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Application
{
    public class ApplicationConsts
    {
        public const string ApplicationName = "mobile.android";
    }
}
