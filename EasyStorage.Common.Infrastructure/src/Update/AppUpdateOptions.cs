/*
 * Update-check settings: the URL to poll, checked every 600 seconds and in Always mode by default.
 */
namespace EasyStorage.Common.Infrastructure.Update;

public class AppUpdateOptions
{
    public string? CheckUpdateUrl { get; set; }
    public int CheckUpdateEveryNumberOfSeconds { get; set; } = 600;
    public UpdateModeType UpdateModeType { get; set; } = UpdateModeType.Always;
}
