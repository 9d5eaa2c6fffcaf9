/*
 * Error for an external integration document that was not found, carrying its integer DocumentId.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationDocumentNotFoundException : BusinessException
{
    public override string ErrorCode => "external_integration_document_not_found";
    /// <summary>
    /// Stays 0 after the parameterless constructor, the same value an explicit id of 0 gives.
    /// </summary>
    public int DocumentId { get; set; }

    public ExternalIntegrationDocumentNotFoundException() 
    {
    }

    public ExternalIntegrationDocumentNotFoundException(int documentId) : this()
    {
        DocumentId = documentId;
    }
}
