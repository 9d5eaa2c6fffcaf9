/*
 * Represents a business-rule error that pairs a BusinessLogicErrorCode with a message, an optional
 * cause and string details kept through the base class's AddExceptionDetail. Constructors that
 * take a code use its name as the message and record it as an "ErrorCode" detail after any caller
 * details. The private JSON constructor does the same, so a deserialized error carries the same
 * code and details.
 */
namespace EasyStorage.Common.Infrastructure.Exceptions;

using Newtonsoft.Json;
using System.Collections.Generic;

public class EasyStorageBusinessLogicBaseException : EasyStorageBaseException
{
    /// <summary>
    /// Only constructors taking a code set this; the others leave it at the enum's default value.
    /// </summary>
    [JsonProperty("ErrorCode")]
    public BusinessLogicErrorCode ErrorCode { get; set; }

    public EasyStorageBusinessLogicBaseException() : base("Unhandled exception in business logic.")
    {
    }

    /// <summary>
    /// Reads innerException.Message first, so a null argument throws before the base constructor
    /// runs.
    /// </summary>
    public EasyStorageBusinessLogicBaseException(System.Exception innerException) : base(innerException.Message, innerException)
    {
    }

    public EasyStorageBusinessLogicBaseException(string errorMessage, System.Exception innerException = null) : base(errorMessage, innerException)
    {
    }

    public EasyStorageBusinessLogicBaseException(string errorMessage, Dictionary<string, string> errorDataDictionary, System.Exception innerException = null) : base(errorMessage, innerException)
    {
        // A null dictionary adds no details.
        if (errorDataDictionary != null)
        {
            foreach (var error in errorDataDictionary)
            {
                AddExceptionDetail(error.Key, error.Value);
            }
        }
    }

    public EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode errorCode) : base(errorCode.ToString())
    {
        ErrorCode = errorCode;
        AddExceptionDetail("ErrorCode", errorCode.ToString());
    }

    /// <summary>
    /// For a code named C with details "bad id", the message is "C" and the details hold
    /// "details"="bad id" and "ErrorCode"="C".
    /// </summary>
    public EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode errorCode, string details) : base(errorCode.ToString())
    {
        ErrorCode = errorCode;
        AddExceptionDetail("details", details);
        AddExceptionDetail("ErrorCode", errorCode.ToString());
    }

    public EasyStorageBusinessLogicBaseException(BusinessLogicErrorCode errorCode, Dictionary<string, string> errorDataDictionary) : base(errorCode.ToString())
    {
        ErrorCode = errorCode;
        if (errorDataDictionary != null)
        {
            foreach (var error in errorDataDictionary)
            {
                AddExceptionDetail(error.Key, error.Value);
            }
        }

        AddExceptionDetail("ErrorCode", errorCode.ToString());
    }

    /// <summary>
    /// Newtonsoft.Json uses this constructor and binds its parameters by name to JSON properties,
    /// so any property the JSON lacks arrives as null or as the enum default.
    /// </summary>
    [JsonConstructor]
    private EasyStorageBusinessLogicBaseException(string message, BusinessLogicErrorCode errorCode, Dictionary<string, string> errorDataDictionary) : base(message)
    {
        ErrorCode = errorCode;
        if (errorDataDictionary != null)
        {
            foreach (var error in errorDataDictionary)
            {
                AddExceptionDetail(error.Key, error.Value);
            }
        }

        AddExceptionDetail("ErrorCode", errorCode.ToString());
    }
}
