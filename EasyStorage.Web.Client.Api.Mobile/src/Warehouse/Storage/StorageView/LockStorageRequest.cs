/*
 * Requests a lock on one storage with a reason text. Both request and response are immutable, and
 * the response reports the outcome through IsSuccess, set only in its constructor.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageView
{
    public class LockStorageRequest : EasyStorageApiRequest<LockStorageResponse>
    {
        public LockStorageRequest(Guid storageId, string reason)
        {
            StorageId = storageId;
            Reason = reason;
        }

        public Guid StorageId { get; }
        public string Reason { get; }
    }

    public class LockStorageResponse
    {
        public LockStorageResponse(bool isSuccess)
        {
            IsSuccess = isSuccess;
        }

        public bool IsSuccess { get; }
    }
}
