/*
 * Contract for a disposable dialog with an id, showing, hiding, busy state and input handling.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;

public interface IDialogModel : IDisposable
{
    string DialogId { get; }

    Task<Task> Show();

    Task Hide();

    Task MakeDialogDisabledAndShowProgressBar();

    bool CurrentlyFocusedControlHandleInput();
}
