/*
 * Builds a paged, filtered request for a product list and defines the slim rows it returns, each
 * with id, display name and special-handling flag.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ProductsView
{
    public class GetProductsRequest : EasyStorageApiRequest<GetProductsResponse>
    {
        /// <summary>
        /// Skip, Take and Filter are copied as given. An owner id of Guid.Empty is stored as null,
        /// so Guid.Empty and null both mean no owner, and any other id is kept.
        /// </summary>
        public GetProductsRequest(int skip, int take, string filter, Guid? ownerId)
        {
            Skip = skip;
            Take = take;
            Filter = filter;
            OwnerId = ownerId == Guid.Empty ? null : ownerId;
        }

        public int Skip { get; }
        public int Take { get; }
        public string Filter { get; }
        public Guid? OwnerId { get;}
    }

    public class GetProductsResponse
    {
        public List<ProductModel> Products { get; set; }

        public class ProductModel
        {
            public Guid Id { get; set; }
            public string DisplayName { get; set; }
            public bool NeedsSpecialHandling { get; set; }
        }
    }
}
