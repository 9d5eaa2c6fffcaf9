/*
 * Message-only subclass with no inner exception; IsRetryable keeps its default of false.
 */
namespace EasyStorage.Common.Infrastructure.Exceptions
{
    public class EasyStorageExternalSystemException : EasyStorageBaseException
    {
        public EasyStorageExternalSystemException(string message)
            : base(message)
        {
        }
    }
}
