/*
 * Represents the missing-document business error as a sealed type with a constant code and an
 * argument-free resource from IntegrationLogDescriptionFormattableResource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class DocumentDoesntExistException : BusinessException
{
    public override string ErrorCode => "document_doesnt_exist";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetDocumentDoesntExist();
    }
}
