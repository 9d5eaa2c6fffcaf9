/*
 * Contract for handling business exceptions asynchronously, either one at a time or as a batch.
 */
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

namespace EasyStorage.Common.Infrastructure.BusinessErrors;
public interface IBusinessErrorHandler
{
    Task HandleErrors(List<BusinessException> exceptions);
    Task HandleError(BusinessException exception);
}
