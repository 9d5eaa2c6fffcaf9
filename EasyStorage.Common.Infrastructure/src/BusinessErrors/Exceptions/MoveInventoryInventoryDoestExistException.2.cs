/*
 * Sealed business error with no properties. Its constant code move_inventory_inventory_doest_exist
 * and its parameterless description lookup make every instance interchangeable.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class MoveInventoryInventoryDoestExistException : BusinessException
    {
        public override string ErrorCode => "move_inventory_inventory_doest_exist";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetMoveInventoryInventoryDoestExist();
        }

        public MoveInventoryInventoryDoestExistException()
        {
        }
    }
}
