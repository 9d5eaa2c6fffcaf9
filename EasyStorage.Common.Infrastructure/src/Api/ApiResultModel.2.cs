/*
 * API response envelopes: the base holds the success flag, timing and error details, and the
 * generic subclass adds the typed payload.
 */
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.Exceptions;

namespace EasyStorage.Common.Infrastructure.Api
{
    public abstract class ApiResultBaseModel
    {
        public bool Success { get; set; }
        
        public double? ResponseDurationMilliseconds { get; set; }
        
        public ResultErrorType? ErrorType { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// Starts as an empty list, so it needs no null check unless null is assigned.
        /// </summary>
        public List<EasyStorageBaseException> Errors { get; set; } = new();
    }

    public class ApiResultModel<T> : ApiResultBaseModel
    {
        public T ResponseData { get; set; }
    }
}
