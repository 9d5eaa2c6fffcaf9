/*
 * Names one sale whose related operator tasks are requested; its reply type is
 * GetTasksRelatedToSaleResponse.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView
{
    public class GetTasksRelatedToSaleRequest : EasyStorageApiRequest<GetTasksRelatedToSaleResponse>
    {
        public Guid SaleId { get; }
        public GetTasksRelatedToSaleRequest(Guid saleId)
        {
            SaleId = saleId;
        }
    }
}
