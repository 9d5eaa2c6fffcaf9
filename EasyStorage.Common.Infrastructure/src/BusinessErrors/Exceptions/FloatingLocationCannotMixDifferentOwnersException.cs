/*
 * Detail-free error: a floating location cannot mix different owners.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class FloatingLocationCannotMixDifferentOwnersException : BusinessException
{
    public override string ErrorCode => "floating_location_cannot_mix_different_owners";
}
