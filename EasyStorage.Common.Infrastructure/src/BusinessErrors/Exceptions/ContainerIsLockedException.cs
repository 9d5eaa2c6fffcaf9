/*
 * Detail-free error whose code reports a locked container.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ContainerIsLockedException : BusinessException
{
    public override string ErrorCode => "container_is_locked";
}
