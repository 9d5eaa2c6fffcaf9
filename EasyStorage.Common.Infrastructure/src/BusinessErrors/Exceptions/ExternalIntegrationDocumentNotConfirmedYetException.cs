/*
 * Detail-free error: the external integration document is not yet confirmed.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationDocumentNotConfirmedYetException : BusinessException
{
    public override string ErrorCode => "external_integration_document_not_confirmed_yet";
}
