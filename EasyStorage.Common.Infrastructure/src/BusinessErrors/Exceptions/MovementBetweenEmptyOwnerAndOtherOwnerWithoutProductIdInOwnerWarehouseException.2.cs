/*
 * Business error with only a parameterless constructor. It exposes the constant code
 * movement_between_empty_owner_and_other_owner_without_product_id_in_owner_warehouse and a
 * description fetched from the resource method of the matching name; no owner or product details
 * are attached to the instance.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class MovementBetweenEmptyOwnerAndOtherOwnerWithoutProductIdInOwnerWarehouseException : BusinessException
    {
        public override string ErrorCode => "movement_between_empty_owner_and_other_owner_without_product_id_in_owner_warehouse";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetMovementBetweenEmptyOwnerAndOtherOwnerWithoutProductIdInOwnerWarehouse();
        }

        public MovementBetweenEmptyOwnerAndOtherOwnerWithoutProductIdInOwnerWarehouseException()
        {
        }
    }
}
