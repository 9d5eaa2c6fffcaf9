/*
 * Builds a product search request for an autocomplete control and defines the product list it
 * returns. The constructor copies the search text, result count and flags, and it normalizes an
 * empty owner id to null, so the request carries either a real owner or none. Each returned
 * ProductModel equals another when five fields match: id, barcode, code, special-handling flag and
 * display name. Its hash code is built from the same five fields.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ProductAutocompleteControlView
{
    public class GetProductsSearchForAutocompleteRequest : EasyStorageApiRequest<GetProductsSearchForAutocompleteResponse>
    {
        public string ProductText { get; }
        public Guid? OwnerId { get; }
        public int Take { get; }
        public bool ExactMatch { get; }
        public bool IncludeProductQuantity { get; }

        public GetProductsSearchForAutocompleteRequest(string productText, Guid? ownerId,
            int take, bool exactMatch, bool includeProductQuantity = false)
        {
            ProductText = productText;
            Take = take;
            ExactMatch = exactMatch;
            IncludeProductQuantity = includeProductQuantity;


            // Guid.Empty and null both mean no owner here. Passing Guid.Empty gives OwnerId ==
            // null, while any other value, including null itself, is stored unchanged.
            if (ownerId == Guid.Empty)
                OwnerId = null;
            else
                OwnerId = ownerId;
        }
    }

    public class GetProductsSearchForAutocompleteResponse
    {
        public List<ProductModel> Products { get; set; }

        public class ProductModel
        {
            public Guid Id { get; set; }
            public string Code { get; set; }
            public string Barcode { get; set; }
            public string DisplayName { get; set; }
            public bool NeedsSpecialHandling { get; set; }
            public int Quantity { get; set; }
            public bool TrackExpirationDate { get; set; }
            public bool RequireExpirationDate { get; set; }
            public bool TrackManufacturingDate { get; set; }
            public bool RequireManufacturingDate { get; set; }
            public bool TrackBatchNumber { get; set; }
            public bool RequireBatchNumber { get; set; }
            public bool TrackDeliveryNumber { get; set; }

            /// <summary>
            /// Quantity and all the tracking and requirement flags take no part in equality, so two
            /// products that differ only in Quantity count as equal. The as cast makes a null or
            /// non-ProductModel argument return false.
            /// </summary>
            public override bool Equals(object obj)
            {
                var product = obj as ProductModel;
                return product != null &&
                       Id == product.Id &&
                       Barcode == product.Barcode &&
                       Code == product.Code &&
                       NeedsSpecialHandling == product.NeedsSpecialHandling &&
                       DisplayName == product.DisplayName;
            }

            /// <summary>
            /// Combines exactly the fields that Equals compares, which keeps hash codes of equal
            /// objects equal, as hashed collections require.
            /// </summary>
            public override int GetHashCode()
            {
                return HashCode.Combine(Id, Barcode, Code, NeedsSpecialHandling, DisplayName);
            }
        }
    }
}
