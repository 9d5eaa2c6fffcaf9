/*
 * Represents the external-integration error where the category-name field is missing for a
 * document created by Wms, as a sealed type with a constant code and an argument-free resource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationDocumentCategoryNameFieldForDocumentCreatedByWmsDoesNotExistException : BusinessException
{
    public override string ErrorCode => "external_integration_document_category_name_field_for_document_created_by_wms_does_not_exist";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetExternalIntegrationDocumentCategoryNameFieldForDocumentCreatedByWmsDoesNotExist();
    }
}
