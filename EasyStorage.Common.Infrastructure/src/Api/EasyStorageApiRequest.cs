/*
 * Empty base for API requests whose type parameters record the response type and the request
 * exception type.
 */
using EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;

namespace EasyStorage.Common.Infrastructure.Api;

public class EasyStorageApiRequest<TResponse, TBaseRequestException>
    where TResponse : class
    where TBaseRequestException : RequestException
{
}

/// <summary>
/// A request whose errors carry no request exceptions of their own.
/// </summary>
public class EasyStorageApiRequest<TResponse> : EasyStorageApiRequest<TResponse, NoRequestException>
    where TResponse : class
{
}
