/*
 * When an application update is applied; Always is the AppUpdateOptions default.
 */
namespace EasyStorage.Common.Infrastructure.Update;

public enum UpdateModeType
{
    Always = 0
}
