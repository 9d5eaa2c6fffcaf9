/*
 * Common base for the program's exceptions. It adds a retry flag, false by default, and a
 * string-keyed detail map that FormatExceptionForClient prints after the message. The constructors
 * are protected, so only subclasses are created.
 */
using System;
using System.Collections.Generic;

namespace EasyStorage.Common.Infrastructure.Exceptions
{
    public class EasyStorageBaseException : Exception
    {
        public bool IsRetryable { get; set; } = false;
        public Dictionary<string, string> ErrorDataDictionary { get; set; } = new Dictionary<string, string>();

        protected EasyStorageBaseException()
        {
        }

        protected EasyStorageBaseException(string message)
            : base(message)
        {
        }

        protected EasyStorageBaseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }


        /// <summary>
        /// Null values are skipped. A repeated name overwrites the earlier entry, and values are
        /// stored as their ToString text.
        /// </summary>
        protected void AddExceptionDetail(string name, object value)
        {
            if (value != null)
            {
                ErrorDataDictionary[name] = value.ToString();
            }
        }
    }
}
