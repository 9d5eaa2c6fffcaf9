/*
 * Business error without payload. ErrorCode returns the fixed
 * stocktake_between_owners_is_not_allowed key and CreateResource returns the parameterless
 * description for it, so the owners involved are not named.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class StocktakeBetweenOwnersIsNotAllowedException : BusinessException
    {
        public override string ErrorCode => "stocktake_between_owners_is_not_allowed";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetStocktakeBetweenOwnersIsNotAllowed();
        }

        public StocktakeBetweenOwnersIsNotAllowedException()
        {
        }
    }
}
