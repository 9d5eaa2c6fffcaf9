/*
 * Detail-free error: a floating location must sit in an allowed zone type.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class FloatingLocationMustBeInAllowedZoneTypeException : BusinessException
{
    public override string ErrorCode => "floating_location_must_be_in_allowed_zone_type";
}
