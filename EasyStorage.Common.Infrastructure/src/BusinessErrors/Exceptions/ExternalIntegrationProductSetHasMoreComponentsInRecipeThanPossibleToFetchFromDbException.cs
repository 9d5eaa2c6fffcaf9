/*
 * Error for a product set whose recipe has more components than can be fetched from the database,
 * identified by ProductSetId.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationProductSetHasMoreComponentsInRecipeThanPossibleToFetchFromDbException : BusinessException
{
    /// <summary>
    /// Stays 0 after the parameterless constructor, matching an explicit product set id of 0.
    /// </summary>
    public int ProductSetId { get; set; }
    public override string ErrorCode => "external_integration_product_set_has_more_components_in_recipe_than_possible_to_fetch_from_db";

    public ExternalIntegrationProductSetHasMoreComponentsInRecipeThanPossibleToFetchFromDbException() { }

    public ExternalIntegrationProductSetHasMoreComponentsInRecipeThanPossibleToFetchFromDbException(int productSetId) : this()
    {
        ProductSetId = productSetId;
    }
}
