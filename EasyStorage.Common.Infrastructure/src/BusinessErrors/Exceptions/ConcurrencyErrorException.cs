/*
 * Detail-free concurrency_error code; the class is unsealed, so other errors may derive from it.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public class ConcurrencyErrorException : BusinessException
{
    public override string ErrorCode => "concurrency_error";
}
