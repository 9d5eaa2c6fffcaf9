/*
 * Defines the abstract base for business errors: each subclass supplies a constant error code and
 * builds its own FormattableResource, and may wrap a caught exception.
 */
using System;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Models;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public abstract class BusinessException : EasyStorageBaseException, IResourceProvider
    {
        public abstract string ErrorCode { get; }

        public BusinessException()
        {
        }

        public BusinessException(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }

        public abstract FormattableResource CreateResource();
    }
}
