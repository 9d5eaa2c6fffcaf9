/*
 * Base handler for a list of request errors. An empty list does nothing; otherwise only the first
 * error is passed to the subclass's HandleError, and the rest are not handled.
 */
using System.Collections.Generic;
using System.Linq;

namespace EasyStorage.Common.Infrastructure.RequestErrors;

public abstract class RequestErrorHandlerBase<TBaseRequestException> : IRequestErrorHandler<TBaseRequestException>
{
    public void HandleErrors(List<TBaseRequestException> exceptions)
    {
        if (!exceptions.Any())
        {
            return;
        }

        HandleError(exceptions.First());
    }
    
    protected abstract void HandleError(TBaseRequestException exception);
}
