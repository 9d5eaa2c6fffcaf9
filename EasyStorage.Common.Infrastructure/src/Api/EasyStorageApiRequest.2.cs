/*
 * Generic API request type whose constraints require a reference-type response and an exception
 * type derived from RequestException.
 */
using System.Net.Http;
using System.Text.Json;
using EasyStorage.Common.Helpers;
using EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;
using EasyStorage.Common.Infrastructure.ResultResponse.Models;

namespace EasyStorage.Common.Infrastructure.Api
{
    public class EasyStorageApiRequest<TResponse, TBaseRequestException>
        where TResponse : class
        where TBaseRequestException : RequestException
    {
    }
}
