/*
 * Carries a package-creation business error with an optional Errors text. The string constructor
 * chains to the parameterless one and then sets Errors, and CreateResource passes that text on;
 * Errors stays null otherwise.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public class CannotCreatePackagesException : BusinessException
{
    public CannotCreatePackagesException()
    {
    }

    public string Errors { get; set; }

    public override string ErrorCode => "cannot_create_packages";

    public CannotCreatePackagesException(string errors)
        : this()
    {
        Errors = errors;
    }

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetCannotCreatePackages(Errors);
    }
}
