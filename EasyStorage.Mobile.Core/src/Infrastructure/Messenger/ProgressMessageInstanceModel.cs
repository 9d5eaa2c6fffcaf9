/*
 * One progress request: its id, text, dismissibility and the source that cancels its delayed
 * display.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Messenger;

public class ProgressMessageInstanceModel
{
    public string? ProgressId { get; set; }

    public bool CanDismiss { get; set; }

    public string Message { get; set; }

    public CancellationTokenSource CancellationTokenSource { get; set; }
}
