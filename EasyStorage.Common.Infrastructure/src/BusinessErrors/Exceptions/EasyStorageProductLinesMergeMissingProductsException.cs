/*
 * Error listing the product ids found missing when product lines were merged.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public class EasyStorageProductLinesMergeMissingProductsException : BusinessException
{
    /// <summary>
    /// Keeps the caller's list by reference, not a copy.
    /// </summary>
    public EasyStorageProductLinesMergeMissingProductsException(List<Guid> missingProductIds)
    {
        MissingProductIds = missingProductIds;
    }

    public override string ErrorCode => "product_lines_merge_missing_products";
    public List<Guid> MissingProductIds { get; set; }

    /// <summary>
    /// Chains to the list constructor with a new empty list, so MissingProductIds starts empty
    /// instead of null.
    /// </summary>
    public EasyStorageProductLinesMergeMissingProductsException() : this(new())
    {
    }
}
