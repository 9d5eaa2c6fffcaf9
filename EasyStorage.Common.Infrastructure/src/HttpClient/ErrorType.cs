/*
 * Categories of HTTP client failure: network, cancellation or unknown.
 */
namespace EasyStorage.Common.Infrastructure.HttpClient;

public enum ErrorType
{
    Network = 0,
    RequestCancelled = 1,
    Unknown = 2,
    Connection = 3,
    Conversion = 4,
}
