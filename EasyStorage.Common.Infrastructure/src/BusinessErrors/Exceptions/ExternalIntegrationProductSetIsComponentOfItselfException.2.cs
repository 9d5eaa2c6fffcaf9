/*
 * Reports a product set that is a component of itself, identified by ProductSetId. The int
 * constructor sets the id, and CreateResource passes it as text, giving "0" when it was never set.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationProductSetIsComponentOfItselfException : BusinessException
{
    public int ProductSetId { get; set; }
    public override string ErrorCode => "external_integration_product_set_is_component_of_itself";

    public ExternalIntegrationProductSetIsComponentOfItselfException()
    { 
    }

    public ExternalIntegrationProductSetIsComponentOfItselfException(int productSetId)
    {
        ProductSetId = productSetId;
    }

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetExternalIntegrationProductSetIsComponentOfItself(ProductSetId.ToString());
    }
}
