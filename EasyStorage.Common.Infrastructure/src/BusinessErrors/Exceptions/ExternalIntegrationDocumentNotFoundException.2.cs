/*
 * Reports a missing external-integration document by its integer id. CreateResource passes the id
 * as text, so an instance built with the parameterless constructor reports the default value 0.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationDocumentNotFoundException : BusinessException
{
    public override string ErrorCode => "external_integration_document_not_found";

    public int DocumentId { get; set; }

    public ExternalIntegrationDocumentNotFoundException()
    {
    }

    public ExternalIntegrationDocumentNotFoundException(int documentId)
    {
        DocumentId = documentId;
    }

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetExternalIntegrationDocumentNotFound(DocumentId.ToString());
    }
}
