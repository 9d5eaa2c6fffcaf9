/*
 * Shared display strings, including a placeholder warehouse name and the localhost host name.
 */
namespace EasyStorage.Common.Infrastructure.Consts;

public static class GlobalConstStrings
{
    public const string WarehouseEmptyName = "~Magazyn Pusty";
    public const string EasyStorage = "EasyStorage";
    public const string EasyStorageAdmin = "EasyStorage Admin";
    public const string Localhost = "localhost";
}
