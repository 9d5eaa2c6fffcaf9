/*
 * Business error for bad request input, holding optional per-parameter messages in Errors. The
 * constructors leave Errors null, take a whole dictionary, or map one parameter name to a null
 * message. CreateResource flattens the entries into a single string for the description.
 */
using System.Collections.Generic;
using System.Linq;
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class InvalidRequestParameterException : BusinessException
    {
        public override string ErrorCode => "invalid_request_parameter";

        public Dictionary<string, string> Errors { get; set; }

        public InvalidRequestParameterException()
        {
        }

        public InvalidRequestParameterException(Dictionary<string, string> errors)
        {
            Errors = errors;
        }

        public InvalidRequestParameterException(string parameterName)
        {
            Errors = new Dictionary<string, string>
            {
                { parameterName, null }
            };
        }



        public FormattableResource CreateResource()
        {

            // For example, {"take": "too big", "sku": null} becomes "take: too big, sku: " because
            // a null value interpolates as empty text. A null Errors passes null instead.
            return IntegrationLogDescriptionFormattableResource.GetInvalidRequestParameter(Errors == null ? null : string.Join(", ", Errors.Select(error => $"{error.Key}: {error.Value}")));
        }
    }
}
