/*
 * Stateless business error with a constant code and a description from a parameterless resource
 * method. The zone concerned is not recorded on the instance.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class StocktakeIsNotAllowedInZoneException : BusinessException
    {
        public override string ErrorCode => "stocktake_is_not_allowed_in_zone";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetStocktakeIsNotAllowedInZone();
        }

        public StocktakeIsNotAllowedInZoneException()
        {
        }
    }
}
