/*
 * Detail-free error whose code reports no free location for a putaway task.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class CannotCreatePutawayTaskNoFreeLocationException : BusinessException
{
    public override string ErrorCode => "cannot_create_putaway_task_no_free_location";
}
