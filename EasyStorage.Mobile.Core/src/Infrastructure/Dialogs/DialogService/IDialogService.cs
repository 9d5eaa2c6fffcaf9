/*
 * Declares the contract for building and tracking dialogs. Each Create method takes a
 * caller-chosen dialog id, the content and async callbacks, and returns the created IDialogModel.
 * Register, Release and CloseAllDialogs manage the set of dialogs. Callbacks receive the dialog
 * model as their first argument so they can act on that dialog.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;

public interface IDialogService
{
    /// <summary>
    /// Register and Release form a pair around one IDialogModel instance. CloseAllDialogs returns a
    /// Task, so callers can await the closing.
    /// </summary>
    void Register(IDialogModel dialog);
    void Release(IDialogModel dialog);
    Task CloseAllDialogs();
    /// <summary>
    /// wrapInScrollView chooses whether the platform view, passed as a plain object, is placed in a
    /// scroll container. options is optional and may be null.
    /// </summary>
    Task<IDialogModel> CreateDialogWithCustomView(string dialogId, object view, bool wrapInScrollView, DialogOptionsModel? options = null);
    Task<IDialogModel> CreateDialogWithCustomViewOk(string dialogId, object view, bool wrapInScrollView, Func<IDialogModel, Task> actionOk, DialogOptionsModel? options = null);
    /// <summary>
    /// Each button label is paired with its own callback, and both callbacks get the dialog model.
    /// </summary>
    Task<IDialogModel> CreateDialogWithTextPositiveNegative(string dialogId, string text, string textPositive, Func<IDialogModel, Task> actionPositive, string textNegative, Func<IDialogModel, Task> actionNegative, DialogOptionsModel? options = null);
    Task<IDialogModel> CreateDialogWithText(string dialogId, string text, DialogOptionsModel? options = null);
    Task<IDialogModel> CreateDialogWithTextYesNo(string dialogId, string text, Func<IDialogModel, Task> actionYes, Func<IDialogModel, Task> actionNo, DialogOptionsModel? options = null);
    Task<IDialogModel> CreateDialogWithTextOk(string dialogId, string text, Func<IDialogModel, Task> actionOk, DialogOptionsModel? options = null);
    /// <summary>
    /// Input variants pass the entered string to the callback along with the dialog model. hint is
    /// optional.
    /// </summary>
    Task<IDialogModel> CreateDialogWithTextInputPositiveNegative(string dialogId, string text, string textPositive, Func<IDialogModel, string, Task> actionPositive, string textNegative, Func<IDialogModel, string, Task> actionNegative, string? hint = null, DialogOptionsModel? options = null);
    Task<IDialogModel> CreateDialogWithTextInputOk(string dialogId, string text, Func<IDialogModel, string, Task> actionOk, string? hint = null, DialogOptionsModel? options = null);
    /// <summary>
    /// The single-select variants have no null default for options, so callers must pass one. The
    /// chosen list entry reaches actionOnSelectedItem as a string.
    /// </summary>
    Task<IDialogModel> CreateDialogWithSingleSelect(string dialogId, List<string> selectListOptions, Func<IDialogModel, string, Task> actionOnSelectedItem, DialogOptionsModel options);
    Task<IDialogModel> CreateDialogWithSingleSelectOkCancel(string dialogId, List<string> selectListOptions, Func<IDialogModel, string, Task> actionOnSelectedItem, Func<IDialogModel, Task> actionOk, DialogOptionsModel options);
    Task<IDialogModel> CreateDialogWithSingleSelectCancel(string dialogId, List<string> selectListOptions, Func<IDialogModel, string, Task> actionOnSelectedItem, Func<IDialogModel, Task> actionCancel, DialogOptionsModel options);
    Task<IDialogModel> CreateDialogWithFragmentOk(string dialogId, object fragment, Func<IDialogModel, Task> actionOk, DialogOptionsModel? options = null);
    /// <summary>
    /// Unlike the other methods, the date picker takes a synchronous Action&lt;DateTime&gt; and no
    /// options. minDate and maxDate are optional bounds.
    /// </summary>
    Task<IDialogModel> CreateDatePickerDialog(string dialogId, DateTime currentDate, Action<DateTime> onDateSelected, DateTime? minDate = null, DateTime? maxDate = null);
}
