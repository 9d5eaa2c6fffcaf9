/*
 * Error with code cannot_create_packages; the string constructor fills Errors, while the
 * parameterless one leaves it null.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public class CannotCreatePackagesException : BusinessException
{
    public string? Errors { get; set; }
    public override string ErrorCode => "cannot_create_packages";
    public CannotCreatePackagesException() { }
    public CannotCreatePackagesException(string errors) : this() => Errors = errors;
}
