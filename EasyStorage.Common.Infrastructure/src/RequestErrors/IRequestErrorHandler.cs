/*
 * Handles the request errors of one request that an API call returned.
 */
namespace EasyStorage.Common.Infrastructure.RequestErrors;

public interface IRequestErrorHandler<TBaseRequestException>
{
    void HandleErrors(List<TBaseRequestException> exceptions);
}
