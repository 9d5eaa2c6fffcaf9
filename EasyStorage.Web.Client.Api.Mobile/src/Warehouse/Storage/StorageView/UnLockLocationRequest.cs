/*
 * Requests that one location be unlocked by id. The immutable response reports the outcome through
 * IsSuccess, set only in its constructor.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageView
{
    public class UnLockLocationRequest : EasyStorageApiRequest<UnLockLocationResponse>
    {
        public UnLockLocationRequest(Guid locationId)
        {
            LocationId = locationId;
        }

        public Guid LocationId { get; }
    }

    public class UnLockLocationResponse
    {
        public UnLockLocationResponse(bool isSuccess)
        {
            IsSuccess = isSuccess;
        }

        public bool IsSuccess { get; }
    }
}
