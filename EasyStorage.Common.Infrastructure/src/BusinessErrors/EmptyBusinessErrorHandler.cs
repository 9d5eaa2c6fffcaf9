/*
 * Discards every business error: both methods return an already completed task, so awaiting
 * callers continue at once and nothing is recorded or rethrown.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

namespace EasyStorage.Common.Infrastructure.BusinessErrors
{
    public class EmptyBusinessErrorHandler : IBusinessErrorHandler
    {
        public Task HandleErrors(List<BusinessException> exception)
        {
            return Task.CompletedTask;
        }

        public Task HandleError(BusinessException exception)
        {
            return Task.CompletedTask;
        }
    }
}
