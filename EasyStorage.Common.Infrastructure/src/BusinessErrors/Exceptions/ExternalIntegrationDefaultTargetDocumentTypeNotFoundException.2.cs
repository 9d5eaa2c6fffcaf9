/*
 * Represents the missing default-target-document-type business error for an external integration,
 * as a sealed type with a constant code and an argument-free resource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationDefaultTargetDocumentTypeNotFoundException : BusinessException
{
    public override string ErrorCode => "external_integration_default_target_document_type_not_found";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetExternalIntegrationDefaultTargetDocumentTypeNotFound();
    }
}
