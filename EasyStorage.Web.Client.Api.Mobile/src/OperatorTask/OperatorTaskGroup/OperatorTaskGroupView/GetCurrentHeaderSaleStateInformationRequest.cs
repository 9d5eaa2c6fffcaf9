/*
 * Carries a settable list of sale ids that is null by default; its reply holds one sale state.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView
{
    public class GetCurrentHeaderSaleStateInformationRequest : EasyStorageApiRequest<GetCurrentHeaderSaleStateInformationResponse>
    {
        public List<Guid> SaleIds { get; set; }
    }
}
