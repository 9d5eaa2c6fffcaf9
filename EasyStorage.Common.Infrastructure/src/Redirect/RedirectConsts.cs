/*
 * Query parameter names used to pass a redirect URL and a user name.
 */
namespace EasyStorage.Common.Infrastructure.Redirect;

public class RedirectConsts
{
    public const string RedirectUrlQueryParameter = "redirectUrl";
    public const string RedirectUserNameQueryParameter = "userName";
}
