/*
 * Implements IBusinessErrorHandler with two empty methods, so business exceptions passed singly or
 * as a list are accepted and ignored.
 */
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

namespace EasyStorage.Common.Infrastructure.BusinessErrors
{
    /// <summary>
    /// Puste obsłużenie biznesowego błędu.
    /// </summary>
    public class EmptyBusinessErrorHandler : IBusinessErrorHandler
    {
        public void HandleErrors(List<BusinessException> exception)
        {
        }

        public void HandleError(BusinessException exception)
        {
        }
    }
}
