/*
 * Request to resolve the destination storage for a pick. It sends the task group, its optional
 * multi-pick type, the related sale ids, the storage code the user entered and the storage code
 * the task requires. All values are set once in the constructor.
 */
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Modules.Sale.MultiPick;
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView
{
    public class GetPickDestinationStorageRequest : EasyStorageApiRequest<GetPickDestinationStorageResponse>
    {
        public Guid OperatorTaskGroupId { get; }

        public MultiPickType? OperatorTaskGroupMultiPickTypeId { get; }

        /// <summary>
        /// The sale id list is stored by reference and stays null if the caller passes null.
        /// </summary>
        public List<Guid> SaleIds { get; }

        public string StorageCodeProvidedByUser { get; }

        public string RequiredStorageCode { get; }

        public GetPickDestinationStorageRequest(Guid operatorTaskGroupId, MultiPickType? operatorTaskGroupMultiPickTypeId, List<Guid> saleIds,
            string storageCodeProvidedByUser, string requiredStorageCode)
        {
            OperatorTaskGroupId = operatorTaskGroupId;
            OperatorTaskGroupMultiPickTypeId = operatorTaskGroupMultiPickTypeId;
            SaleIds = saleIds;
            StorageCodeProvidedByUser = storageCodeProvidedByUser;
            RequiredStorageCode = requiredStorageCode;
        }
    }
}
