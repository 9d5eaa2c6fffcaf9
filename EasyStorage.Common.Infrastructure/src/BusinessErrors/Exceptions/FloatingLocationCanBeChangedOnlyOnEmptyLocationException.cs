/*
 * Detail-free error: a floating location setting can change only on an empty location.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class FloatingLocationCanBeChangedOnlyOnEmptyLocationException : BusinessException
{
    public override string ErrorCode => "floating_location_can_be_changed_only_on_empty_location";
}
