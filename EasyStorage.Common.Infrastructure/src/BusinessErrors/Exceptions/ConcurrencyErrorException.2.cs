/*
 * Represents a concurrency business error with a constant code and an argument-free resource.
 * Unlike most sibling errors it is not sealed and declares an explicit empty constructor.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public class ConcurrencyErrorException : BusinessException
{
    public override string ErrorCode => "concurrency_error";

    public ConcurrencyErrorException()
    {
    }

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetConcurrencyError();
    }
}
