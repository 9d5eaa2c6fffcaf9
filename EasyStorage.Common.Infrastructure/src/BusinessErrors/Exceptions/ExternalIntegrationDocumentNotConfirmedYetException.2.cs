/*
 * Represents the not-yet-confirmed external-integration document business error as a sealed type
 * with a constant code and an argument-free resource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExternalIntegrationDocumentNotConfirmedYetException : BusinessException
{
    public override string ErrorCode => "external_integration_document_not_confirmed_yet";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetExternalIntegrationDocumentNotConfirmedYet();
    }
}
