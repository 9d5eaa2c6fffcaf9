/*
 * Name of the query parameter that carries the admin SSO code.
 */
namespace EasyStorage.Common.Infrastructure.AdminSso;

public static class AdminSsoCodeExchangeConsts
{
    public const string CodeParameterName = "code";
}
