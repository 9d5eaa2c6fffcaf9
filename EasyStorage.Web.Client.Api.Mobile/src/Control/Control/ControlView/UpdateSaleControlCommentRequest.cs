/*
 * Builds a request that pairs a sale id with new control comment text. The text is stored exactly
 * as passed, null included, and an empty response type is the base type's argument.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class UpdateSaleControlCommentRequest : EasyStorageApiRequest<UpdateSaleControlCommentResponse>
    {
        public Guid SaleId { get; }
        public string SaleControlComment { get; }

        public UpdateSaleControlCommentRequest(Guid saleId, string saleControlComment)
        {
            SaleId = saleId;
            SaleControlComment = saleControlComment;
        }
    }
}
