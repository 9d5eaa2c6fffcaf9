/*
 * Reports a product set whose recipe has more components than can be fetched from the database,
 * identified by ProductSetId. The int constructor sets the id, and the parameterless constructor
 * leaves it at 0.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationProductSetHasMoreComponentsInRecipeThanPossibleToFetchFromDbException : BusinessException
{
    public int ProductSetId { get; set; }
    public override string ErrorCode => "external_integration_product_set_has_more_components_in_recipe_than_possible_to_fetch_from_db";

    public ExternalIntegrationProductSetHasMoreComponentsInRecipeThanPossibleToFetchFromDbException()
    { 
    }

    public ExternalIntegrationProductSetHasMoreComponentsInRecipeThanPossibleToFetchFromDbException(int productSetId)
    {
        ProductSetId = productSetId;
    }

    public override FormattableResource CreateResource()
    {
        // The id goes to the resource as text, for example 17 becomes "17", and an instance built
        // without an id reports "0".
        return IntegrationLogDescriptionFormattableResource.GetExternalIntegrationProductSetHasMoreComponentsInRecipeThanPossibleToFetchFromDb(ProductSetId.ToString());
    }
}
