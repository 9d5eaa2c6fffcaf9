/*
 * Data-free business error with a fixed ErrorCode and a description from a parameterless resource
 * call, so the message states the shortfall without quantities or storage identifiers.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class NotEnoughStockAvailableInStorageException : BusinessException
    {
        public override string ErrorCode => "not_enough_stock_available_in_storage";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetNotEnoughStockAvailableInStorage();
        }

        public NotEnoughStockAvailableInStorageException()
        {
        }
    }
}
