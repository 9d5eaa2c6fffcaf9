namespace EasyStorage.Common.Infrastructure.Database;

public static class SqlHelper
{
    /// <summary>
    /// Wraps a SQL Server identifier in brackets, doubling any closing bracket, as QUOTENAME does.
    /// </summary>
    public static string QuoteName(string name) => "[" + name.Replace("]", "]]") + "]";
}
