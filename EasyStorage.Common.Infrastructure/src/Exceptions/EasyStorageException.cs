/*
 * Concrete exception that carries a message and an inner exception, both passed straight to the
 * base.
 */
using System;

namespace EasyStorage.Common.Infrastructure.Exceptions
{
    public class EasyStorageException : EasyStorageBaseException
    {
        public EasyStorageException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
