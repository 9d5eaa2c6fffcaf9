/*
 * Sealed business error with only a parameterless constructor and no properties, so nothing varies
 * between instances. Both overrides return the same values every time: a fixed error code, and the
 * description from the matching resource method, which takes no arguments.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class InSelectedDispatchPackageThereIsNotEnoughAmountOfProductToBeDecreasedException : BusinessException
    {
        public override string ErrorCode => "in_selected_dispatch_package_there_is_not_enough_amount_of_product_to_be_decreased";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetInSelectedDispatchPackageThereIsNotEnoughAmountOfProductToBeDecreased();
        }

        public InSelectedDispatchPackageThereIsNotEnoughAmountOfProductToBeDecreasedException()
        {
        }
    }
}
