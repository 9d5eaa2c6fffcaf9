/*
 * Detail-free update_error code; the class is unsealed, so other errors may derive from it.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public class UpdateErrorException : BusinessException
{
    public override string ErrorCode => "update_error";
}
