namespace EasyStorage.Mobile.Android.Infrastructure.ActivityManager;

using System;

/// <summary>
/// Used to provide the reason for a previous exit.
/// </summary>
public class HistoricalProcessExitReason
{
    public string Reason { get; set; }

    public int Status { get; set; }

    public DateTime Date { get; set; }

    public string Description { get; set; }
}
