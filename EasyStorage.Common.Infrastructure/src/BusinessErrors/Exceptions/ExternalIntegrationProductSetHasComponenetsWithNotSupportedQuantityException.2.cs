/*
 * Reports a product set whose components have an unsupported quantity, identified by ProductSetId.
 * The int constructor sets the id, and the parameterless constructor leaves it at 0.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationProductSetHasComponenetsWithNotSupportedQuantityException : BusinessException
{
    public int ProductSetId { get; set; }
    public override string ErrorCode => "external_integration_product_set_has_componenets_with_not_supported_quantity";

    public ExternalIntegrationProductSetHasComponenetsWithNotSupportedQuantityException()
    { 
    }

    public ExternalIntegrationProductSetHasComponenetsWithNotSupportedQuantityException(int productSetId)
    {
        ProductSetId = productSetId;
    }

    public override FormattableResource CreateResource()
    {
        // The id is turned into text with int.ToString, so an id of 42 reaches the resource as
        // "42", and an unset id as "0".
        return IntegrationLogDescriptionFormattableResource.GetExternalIntegrationProductSetHasComponenetsWithNotSupportedQuantity(ProductSetId.ToString());
    }
}
