/*
 * Represents the already-confirmed external-integration document business error as a sealed type
 * with a constant code and an argument-free resource from
 * IntegrationLogDescriptionFormattableResource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationDocumentAlreadyConfirmedException : BusinessException
{
    public override string ErrorCode => "external_integration_document_already_confirmed";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetExternalIntegrationDocumentAlreadyConfirmed();
    }
}
