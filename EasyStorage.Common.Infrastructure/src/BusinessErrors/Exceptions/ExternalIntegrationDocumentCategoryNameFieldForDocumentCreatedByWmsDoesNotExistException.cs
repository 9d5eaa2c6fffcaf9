/*
 * Detail-free error: the external integration lacks the category name field for documents the WMS
 * created.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationDocumentCategoryNameFieldForDocumentCreatedByWmsDoesNotExistException : BusinessException
{
    public override string ErrorCode => "external_integration_document_category_name_field_for_document_created_by_wms_does_not_exist";
}
