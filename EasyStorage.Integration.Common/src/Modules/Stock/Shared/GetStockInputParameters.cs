/*
 * Paging request for stock that can start from a product or product-set reference. The references
 * are fixed; PageNumber has a private setter, so callers advance it only with SetNextPage.
 */
using EasyStorage.Integration.Common.Shared.Consts;

namespace EasyStorage.Integration.Common.Modules.Stock.Shared
{
    public class GetStockInputParameters
    {
        public string? FromProductReference { get; }
        public string? FromProductSetReference { get; }
        public int PageNumber { get; private set; }

        public GetStockInputParameters(
            string? fromProductReference,
            string? fromProductSetReference,
            int pageNumber
        )
        {
            FromProductReference = fromProductReference;
            FromProductSetReference = fromProductSetReference;
            PageNumber = pageNumber;
        }

        /// <summary>
        /// Adds one, with no upper bound: starting at page 1, two calls give page 3.
        /// </summary>
        public void SetNextPage()
        {
            PageNumber++;
        }
    }
}
