/*
 * HTTP header names; X-Client-IP is a custom header and the others are standard.
 */
namespace EasyStorage.Common.Infrastructure.HttpClient;

public static class HeaderConsts
{
    public const string Accept = "Accept";
    public const string Authorization = "Authorization";
    public const string ContentType = "Content-Type";
    public const string XClientIp = "X-Client-IP";
}
