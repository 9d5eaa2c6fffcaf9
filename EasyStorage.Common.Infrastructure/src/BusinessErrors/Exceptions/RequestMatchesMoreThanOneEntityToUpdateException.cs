/*
 * Business error for an update request that selects several entities, optionally naming the
 * parameter responsible. The string constructor sets ParameterName, which otherwise stays null,
 * and CreateResource forwards it to the description resource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class RequestMatchesMoreThanOneEntityToUpdateException : BusinessException
    {
        public string ParameterName { get; set; }

        public override string ErrorCode => "request_matches_more_than_one_entity_to_update";

        public RequestMatchesMoreThanOneEntityToUpdateException()
        {
        }

        public RequestMatchesMoreThanOneEntityToUpdateException(string parameterName)
        {
            ParameterName = parameterName;
        }

        public FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetRequestMatchesMoreThanOneEntityToUpdate(ParameterName);
        }
    }
}
