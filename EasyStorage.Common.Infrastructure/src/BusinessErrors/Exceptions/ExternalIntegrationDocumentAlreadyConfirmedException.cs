/*
 * Detail-free error: the external integration document is already confirmed.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationDocumentAlreadyConfirmedException : BusinessException
{
    public override string ErrorCode => "external_integration_document_already_confirmed";
}
