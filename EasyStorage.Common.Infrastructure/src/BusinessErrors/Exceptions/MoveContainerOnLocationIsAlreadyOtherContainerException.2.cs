/*
 * Business error that can name the storage barcode involved. The barcode constructor stores it in
 * StorageBarcode, the parameterless one leaves it null, and CreateResource hands the current value
 * to the description resource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class MoveContainerOnLocationIsAlreadyOtherContainerException : BusinessException
    {
        public override string ErrorCode => "move_container_on_location_is_already_other_container";

        /// <summary>
        /// The public setter lets the value be filled in after construction as well.
        /// </summary>
        public string StorageBarcode { get; set; }

        public MoveContainerOnLocationIsAlreadyOtherContainerException()
        {
        }

        public MoveContainerOnLocationIsAlreadyOtherContainerException(string storageBarcode)
        {
            StorageBarcode = storageBarcode;
        }

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetMoveContainerOnLocationIsAlreadyOtherContainer(StorageBarcode);
        }
    }
}
