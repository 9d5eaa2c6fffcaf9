/*
 * Detail-free error whose code reports a container that is not empty.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ContainerIsNotEmptyException : BusinessException
{
    public override string ErrorCode => "container_is_not_empty";
}
