using System;

namespace EasyStorage.Mobile.Core.Infrastructure.Messenger;

/// <summary>
/// Declares showing, updating and hiding a progress message. Show and Hide both accept an optional
/// progressId, and OnProgressChanged is a settable callback taking four nullable arguments.
/// </summary>
public interface IProgressMessageService
{
    Action<bool?, bool?, string?, string?>? OnProgressChanged { get; set; }
    void UpdateProgressMessage(string message);
    void ShowProgressMessage(string message, bool startImmediately = false, bool canDismiss = true, string? progressId = null);
    void HideProgressMessage(string? progressId = null);
}
