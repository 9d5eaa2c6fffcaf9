/*
 * Subclass of EasyStorageException for wrapping an inner exception. Its constructor does not set
 * IsRetryable, so the flag stays false unless a caller sets it.
 */
using System;

namespace EasyStorage.Common.Infrastructure.Exceptions
{
    public class EasyStorageWrapperForExternalRetryableException : EasyStorageException
    {
        public EasyStorageWrapperForExternalRetryableException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
