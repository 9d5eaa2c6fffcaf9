/*
 * Detail-free error whose code reports finishing an empty container during picking.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class CannotFinishEmptyContainerDuringPickingException : BusinessException
{
    public override string ErrorCode => "cannot_finish_empty_container_during_picking";
}
