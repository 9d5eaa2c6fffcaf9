/*
 * Error for a product set whose components use an unsupported quantity, identified by
 * ProductSetId.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationProductSetHasComponenetsWithNotSupportedQuantityException : BusinessException
{
    /// <summary>
    /// Defaults to 0 under the parameterless constructor, the same value an explicit product set id
    /// of 0 gives.
    /// </summary>
    public int ProductSetId { get; set; }
    public override string ErrorCode => "external_integration_product_set_has_componenets_with_not_supported_quantity";

    public ExternalIntegrationProductSetHasComponenetsWithNotSupportedQuantityException() { }

    public ExternalIntegrationProductSetHasComponenetsWithNotSupportedQuantityException(int productSetId) : this()
    {
        ProductSetId = productSetId;
    }
}
