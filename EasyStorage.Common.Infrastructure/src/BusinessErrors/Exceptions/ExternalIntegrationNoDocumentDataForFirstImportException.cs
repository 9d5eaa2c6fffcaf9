/*
 * Detail-free error: no document data is available for the first import from the external
 * integration.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationNoDocumentDataForFirstImportException : BusinessException
{
    public override string ErrorCode => "external_integration_no_document_data_for_first_import";
}
