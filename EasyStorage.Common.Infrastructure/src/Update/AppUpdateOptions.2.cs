/*
 * Update-check settings: a source URL, an interval defaulting to 600 seconds, and a mode
 * defaulting to Always.
 */
namespace EasyStorage.Common.Infrastructure.Update;

public class AppUpdateOptions
{
    public string CheckUpdateUrl { get; set; }

    public int CheckUpdateEveryNumberOfSeconds { get; set; } = 600;

    public UpdateModeType UpdateModeType { get; set; } = UpdateModeType.Always;
}
