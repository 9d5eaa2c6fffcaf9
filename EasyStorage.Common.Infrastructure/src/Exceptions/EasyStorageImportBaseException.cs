using System;

namespace EasyStorage.Common.Infrastructure.Exceptions
{
    /// <summary>
    /// Exception thrown in case import of a file failed.
    /// </summary>
    public class EasyStorageImportBaseException : EasyStorageBaseException
    {
        public EasyStorageImportBaseException(string message, Exception e = null)
            : base(message, e)
        {

        }
    }
}
