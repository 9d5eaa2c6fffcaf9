/*
 * Error for a product set listed as a component of itself, identified by ProductSetId.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationProductSetIsComponentOfItselfException : BusinessException
{
    /// <summary>
    /// Stays 0 after the parameterless constructor, matching an explicit id of 0.
    /// </summary>
    public int ProductSetId { get; set; }
    public override string ErrorCode => "external_integration_product_set_is_component_of_itself";

    public ExternalIntegrationProductSetIsComponentOfItselfException() { }

    public ExternalIntegrationProductSetIsComponentOfItselfException(int productSetId) : this()
    {
        ProductSetId = productSetId;
    }
}
