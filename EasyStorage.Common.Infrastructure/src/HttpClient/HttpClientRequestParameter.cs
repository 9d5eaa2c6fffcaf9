/*
 * Name and value pair describing one parameter of an outgoing request.
 */
namespace EasyStorage.Common.Infrastructure.HttpClient
{
    public class HttpClientRequestParameter
    {
        public string Name { get; set; }
        public object Value { get; set; }

    }
}
