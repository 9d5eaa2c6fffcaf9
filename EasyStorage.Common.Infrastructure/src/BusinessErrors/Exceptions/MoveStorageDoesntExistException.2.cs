/*
 * Business error that can record which storage was missing, as a Guid id and a type string that
 * the two-argument constructor sets together. CreateResource formats the id as text and passes
 * both values to the description resource.
 */
using System;
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class MoveStorageDoesntExistException : BusinessException
    {
        public override string ErrorCode => "move_storage_doesnt_exist";

        public string StorageType { get; set; }

        public Guid StorageId { get; set; }

        public MoveStorageDoesntExistException()
        {
        }

        public MoveStorageDoesntExistException(Guid storageId, string storageType)
        {
            StorageType = storageType;
            StorageId = storageId;
        }

        public override FormattableResource CreateResource()
        {
            // The order flips here: the type comes first, then the id.
            return IntegrationLogDescriptionFormattableResource.GetMoveStorageDoesntExist(StorageType, StorageId.ToString());
        }
    }
}
