/*
 * Represents the external-integration error of having no document data for the first import, as a
 * sealed type with a constant code and an argument-free resource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationNoDocumentDataForFirstImportException : BusinessException
{
    public override string ErrorCode => "external_integration_no_document_data_for_first_import";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetExternalIntegrationNoDocumentDataForFirstImport();
    }
}
