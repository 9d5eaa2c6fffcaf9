/*
 * Detail-free error: the external integration has no default target document type.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationDefaultTargetDocumentTypeNotFoundException : BusinessException
{
    public override string ErrorCode => "external_integration_default_target_document_type_not_found";
}
