/*
 * Business error that identifies a locked storage by a Guid id and a type string, both set by the
 * two-argument constructor. CreateResource converts the id to text for the description.
 */
using System;
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class StorageIsLockedException : BusinessException
    {
        public Guid StorageId { get; set; }

        public string StorageType { get; set; }

        public override string ErrorCode => "storage_is_locked";

        public StorageIsLockedException()
        {
        }

        public StorageIsLockedException(Guid storageId, string storageType)
        {
            StorageId = storageId;
            StorageType = storageType;
        }

        public override FormattableResource CreateResource()
        {
            // The argument order differs from the constructor: the type comes first, then the id.
            return IntegrationLogDescriptionFormattableResource.GetStorageIsLocked(StorageType, StorageId.ToString());
        }
    }
}
