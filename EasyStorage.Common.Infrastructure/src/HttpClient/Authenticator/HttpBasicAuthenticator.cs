/*
 * Builds the HTTP Basic Authorization header once, at construction, by encoding
 * "userName:password" as UTF-8 and then as Base64.
 */
using System.Text;

namespace EasyStorage.Common.Infrastructure.HttpClient.Authenticator
{
    public class HttpBasicAuthenticator : HeaderAuthenticator
    {
        public HttpBasicAuthenticator(string userName, string password)
            : base("Authorization", "Basic " + GetToken(userName, password))
        {
        }

        private static string GetToken(string userName, string password)
        {
            var token = Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + password));
            return token;
        }
    }
}
