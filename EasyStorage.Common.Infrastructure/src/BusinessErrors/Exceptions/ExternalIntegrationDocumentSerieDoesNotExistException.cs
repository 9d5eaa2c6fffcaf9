/*
 * Detail-free error: the external integration document serie does not exist.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationDocumentSerieDoesNotExistException : BusinessException
{
    public override string ErrorCode => "external_integration_document_serie_does_not_exist";
}
