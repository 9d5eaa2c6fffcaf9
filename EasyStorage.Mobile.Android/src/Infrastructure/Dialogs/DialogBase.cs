/*
 * Wraps an Android dialog behind the platform-neutral dialog model. The first call that needs the
 * dialog builds it on the UI thread through the subclass factory, and every later call reuses that
 * instance. Show registers the model with the dialog service, and Hide or Dispose release it, so
 * the service tracks which dialogs are open. Buttons and the progress state are forwarded to the
 * same instance, so they can be set before or after showing.
 */
using EasyStorage.Mobile.Android.Infrastructure.Dialogs.AndroidBaseDialogs;
using EasyStorage.Mobile.Core.Infrastructure.Controls;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Dispatchers;

namespace EasyStorage.Mobile.Android.Infrastructure.Dialogs;

public abstract class DialogBase : IDialogModel, IDisposable
{
    private readonly IMainThreadSafeDispatcher _mainThreadSafeDispatcher;

    /// <summary>
    /// Created on first use by GetDialogInstance and kept for the life of this model; Dispose
    /// disposes it.
    /// </summary>
    private AndroidBaseDialog? _dialogInstance;
    private readonly IDialogService _dialogService;

    protected DialogBase(string dialogId, IDialogService dialogService, IMainThreadSafeDispatcher mainThreadSafeDispatcher)
    {
        DialogId = dialogId;
        _dialogService = dialogService;
        _mainThreadSafeDispatcher = mainThreadSafeDispatcher;
    }

    protected async Task<AndroidBaseDialog> GetDialogInstance()
    {
        if (_dialogInstance != null)
        {
            return _dialogInstance;
        }

        await _mainThreadSafeDispatcher.RunOnUIThreadAsync(() =>
        {
            _dialogInstance = CreateAndroidDialogInstance();
            return Task.CompletedTask;
        });
        
        // If the dispatcher returned without the callback having set the field, the instance is
        // built here on the calling thread instead.
        return _dialogInstance ??= CreateAndroidDialogInstance();
    }

    protected abstract AndroidBaseDialog CreateAndroidDialogInstance();
    
    public string DialogId { get; }

    public virtual async Task<Task> Show()
    {
        var dialog = await GetDialogInstance();
        // The dismiss task is taken before Show, so a dismissal that happens right after showing
        // still completes it.
        var continuation = dialog.GetOnDismissTask();
        
        dialog.Show();
        
        RegisterDialogInDialogService();
        
        // The outer task finishes once the dialog is shown; the inner task returned here finishes
        // only when the dialog is dismissed.
        return continuation;
    }

    protected void RegisterDialogInDialogService()
    {
        _dialogService.Register(this);
    }

    internal void ReleaseDialogFromDialogService()
    {
        _dialogService.Release(this);
    }

    public virtual async Task Hide()
    {
        await _mainThreadSafeDispatcher.RunOnUIThreadAsync(async () =>
        {
            (await GetDialogInstance()).Dismiss();
        });
        
        _dialogService.Release(this);
    }

    public async Task AddButton(int textResourceId, Func<Task> acction, ButtonTypeEnum buttonType)
    {
        (await GetDialogInstance()).AddButton(textResourceId, acction, buttonType);
    }
    
    public async Task AddButton(string? text, Func<Task> acction, ButtonTypeEnum buttonType)
    {
        (await GetDialogInstance()).AddButton(text, acction, buttonType);
    }

    public async Task MakeDialogDisabledAndShowProgressBar()
    {
        (await GetDialogInstance()).MakeDialogDisabledAndShowProgressBar();
    }

    /// <summary>
    /// Některé z používaných virtuálních klávesnic nepodporují Handled (zejmén TextChanged a nebo AfterTextChanged),
    /// proto je nutné tuto metodu využít k filtraci, zda se má událost ve vyvolané metodě zpracovat nebo ne.
    /// Nicméně existuje pouze pro potřeby FragmentDialog.
    /// </summary>
    public bool CurrentlyFocusedControlHandleInput()
    {
        // Needs the dialog to exist already, for example after Show or an AddButton call; before
        // that, the null-forgiving access throws.
        if (_dialogInstance!.CurrentFocus is global::Android.Widget.EditText)
        {
            return true;
        }

        return false;
    }

    public virtual void Dispose()
    {
        ReleaseDialogFromDialogService();

        _dialogInstance?.Dispose();
    }
}
