// Part of the example that plays Android's part for the mobile app: dialogs on the console in place of
// 002's Android dialogs. A dialog prints its message, then its list and its buttons numbered, and takes
// typed lines: a number chooses, another line is the dialog's text input (or a scan, where the dialog
// takes scans). A dialog without choices is a message that the app hides itself; the end of the input
// dismisses a dialog as a tap beside it would.
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;

namespace EasyStorage.Examples.MobileHost;

/// <summary>
/// Builds each dialog as a ConsoleDialog and keeps no registry of them. A Create method only sets
/// text, list items and buttons and returns at once; nothing is printed or read until the caller
/// runs Show.
/// </summary>
public sealed class ConsoleDialogService(TextReader input, TextWriter output) : IDialogService
{
    /// <summary>
    /// A no-op, as is Release, because the service holds no collection of dialogs.
    /// </summary>
    public void Register(IDialogModel dialog)
    {
    }

    public void Release(IDialogModel dialog)
    {
    }

    /// <summary>
    /// Completes at once without hiding anything, so an open dialog stays in its Show loop until
    /// input, a choice or its own Hide ends it.
    /// </summary>
    public Task CloseAllDialogs() => Task.CompletedTask;

    public Task<IDialogModel> CreateDialogWithCustomView(string dialogId, object view, bool wrapInScrollView, DialogOptionsModel? options = null) =>
        Dialog(dialogId, view?.ToString(), options);

    public Task<IDialogModel> CreateDialogWithCustomViewOk(string dialogId, object view, bool wrapInScrollView, Func<IDialogModel, Task> actionOk, DialogOptionsModel? options = null) =>
        Dialog(dialogId, view?.ToString(), options, ("lable_ok", actionOk));

    /// <summary>
    /// Buttons are added negative first, so 1 picks textNegative and 2 picks textPositive; the same
    /// order makes label_no 1 and label_yes 2 below.
    /// </summary>
    public Task<IDialogModel> CreateDialogWithTextPositiveNegative(string dialogId, string text, string textPositive, Func<IDialogModel, Task> actionPositive,
        string textNegative, Func<IDialogModel, Task> actionNegative, DialogOptionsModel? options = null) =>
        Dialog(dialogId, text, options, (textNegative, actionNegative), (textPositive, actionPositive));

    public Task<IDialogModel> CreateDialogWithText(string dialogId, string text, DialogOptionsModel? options = null) => Dialog(dialogId, text, options);

    public Task<IDialogModel> CreateDialogWithTextYesNo(string dialogId, string text, Func<IDialogModel, Task> actionYes, Func<IDialogModel, Task> actionNo, DialogOptionsModel? options = null) =>
        Dialog(dialogId, text, options, ("label_no", actionNo), ("label_yes", actionYes));

    public Task<IDialogModel> CreateDialogWithTextOk(string dialogId, string text, Func<IDialogModel, Task> actionOk, DialogOptionsModel? options = null) =>
        Dialog(dialogId, text, options, ("lable_ok", actionOk));

    public Task<IDialogModel> CreateDialogWithTextInputPositiveNegative(string dialogId, string text, string textPositive, Func<IDialogModel, string, Task> actionPositive,
        string textNegative, Func<IDialogModel, string, Task> actionNegative, string? hint = null, DialogOptionsModel? options = null)
    {
        // The hint goes in parentheses after the text, and a null hint leaves the parentheses
        // empty.
        var dialog = new ConsoleDialog(input, output, dialogId, $"{text} ({hint})", options);
        // Both buttons read dialog.Text when clicked, not when built. They get the last line typed
        // before the choice, or an empty string if no line was typed.
        dialog.Buttons.Add((textNegative, d => actionNegative(d, dialog.Text)));
        dialog.Buttons.Add((textPositive, d => actionPositive(d, dialog.Text)));
        // Each line that is not a button number replaces Text. With two buttons, typing 2 picks
        // the positive action, while typing 5 or abc becomes the text.
        dialog.OnText = line => Task.FromResult(dialog.Text = line);
        return Task.FromResult<IDialogModel>(dialog);
    }

    public Task<IDialogModel> CreateDialogWithTextInputOk(string dialogId, string text, Func<IDialogModel, string, Task> actionOk, string? hint = null, DialogOptionsModel? options = null)
    {
        var dialog = new ConsoleDialog(input, output, dialogId, $"{text} ({hint})", options);
        dialog.Buttons.Add(("lable_ok", d => actionOk(d, dialog.Text)));
        dialog.OnText = line => Task.FromResult(dialog.Text = line);
        return Task.FromResult<IDialogModel>(dialog);
    }

    public Task<IDialogModel> CreateDialogWithSingleSelect(string dialogId, List<string> selectListOptions, Func<IDialogModel, string, Task> actionOnSelectedItem, DialogOptionsModel options) =>
        Select(dialogId, selectListOptions, actionOnSelectedItem, options);

    public Task<IDialogModel> CreateDialogWithSingleSelectOkCancel(string dialogId, List<string> selectListOptions, Func<IDialogModel, string, Task> actionOnSelectedItem,
        Func<IDialogModel, Task> actionOk, DialogOptionsModel options) =>
        Select(dialogId, selectListOptions, actionOnSelectedItem, options, ("lable_ok", actionOk), ("label_close", d => d.Hide()));

    public Task<IDialogModel> CreateDialogWithSingleSelectCancel(string dialogId, List<string> selectListOptions, Func<IDialogModel, string, Task> actionOnSelectedItem,
        Func<IDialogModel, Task> actionCancel, DialogOptionsModel options) =>
        Select(dialogId, selectListOptions, actionOnSelectedItem, options, ("label_close", actionCancel));

    public Task<IDialogModel> CreateDialogWithFragmentOk(string dialogId, object fragment, Func<IDialogModel, Task> actionOk, DialogOptionsModel? options = null) =>
        Dialog(dialogId, fragment?.ToString(), options, ("lable_ok", actionOk));

    public Task<IDialogModel> CreateDatePickerDialog(string dialogId, DateTime currentDate, Action<DateTime> onDateSelected, DateTime? minDate = null, DateTime? maxDate = null)
    {
        var dialog = new ConsoleDialog(input, output, dialogId, $"{currentDate:d} ({minDate:d} - {maxDate:d})", null);
        dialog.Buttons.Add(("label_close", d => d.Hide()));
        // A typed line goes through DateTime.Parse in the current culture; a line that does not
        // parse throws out of Show. A parsed date goes to onDateSelected before the dialog hides.
        // Typing 1 picks label_close instead, because numbers are tried first.
        dialog.OnText = line =>
        {
            onDateSelected(DateTime.Parse(line));
            return dialog.Hide();
        };
        return Task.FromResult<IDialogModel>(dialog);
    }

    /// <summary>
    /// Buttons keep the order they are given in, which sets their numbers. The text may be null
    /// when the view or fragment was null.
    /// </summary>
    private Task<IDialogModel> Dialog(string dialogId, string? text, DialogOptionsModel? options, params (string, Func<IDialogModel, Task>)[] buttons)
    {
        var dialog = new ConsoleDialog(input, output, dialogId, text, options);
        dialog.Buttons.AddRange(buttons);
        return Task.FromResult<IDialogModel>(dialog);
    }

    private Task<IDialogModel> Select(string dialogId, List<string> items, Func<IDialogModel, string, Task> actionOnSelectedItem, DialogOptionsModel options,
        params (string, Func<IDialogModel, Task>)[] buttons)
    {
        // The only place that fills Items, and it sets OnSelected in the same step, which lets
        // Choose call OnSelected without a null check.
        var dialog = new ConsoleDialog(input, output, dialogId, null, options) { OnSelected = actionOnSelectedItem };
        dialog.Items.AddRange(items);
        dialog.Buttons.AddRange(buttons);
        return Task.FromResult<IDialogModel>(dialog);
    }

    private sealed class ConsoleDialog(TextReader input, TextWriter output, string dialogId, string? text, DialogOptionsModel? options) : IDialogModel
    {
        /// <summary>
        /// Completes when the dialog is hidden or disposed. Running continuations asynchronously
        /// keeps awaiting code from running inside the TrySetResult call in Hide.
        /// </summary>
        private readonly TaskCompletionSource _hidden = new(TaskCreationOptions.RunContinuationsAsynchronously);

        public string DialogId => dialogId;

        public List<string> Items { get; } = [];

        public List<(string Label, Func<IDialogModel, Task> Action)> Buttons { get; } = [];

        public Func<IDialogModel, string, Task>? OnSelected { get; init; }

        public Func<string, Task>? OnText { get; set; }

        public string Text { get; set; } = "";

        public async Task<Task> Show()
        {
            // The options' title, when given, is used as the header in place of the dialog id.
            // Items are listed before buttons in one numbered list, so with 2 items and 2 buttons,
            // typing 3 picks the first button.
            output.WriteLine($"[{options?.Title ?? dialogId}] {text}");
            var choices = Items.Concat(Buttons.Select(b => b.Label)).ToList();
            for (var i = 0; i < choices.Count; i++) output.WriteLine($"  {i + 1}) {choices[i]}");
            // With nothing to choose, no input is read. The caller gets the pending hidden task,
            // and the dialog stays open until something calls Hide or Dispose.
            if (choices.Count == 0) return _hidden.Task;

            while (!_hidden.Task.IsCompleted)
            {
                var line = input.ReadLine();
                // A null line means the input has ended; hiding then stops the loop from reading
                // forever.
                if (line is null)
                {
                    await Hide();
                }
                else if (int.TryParse(line, out var choice) && choice >= 1 && choice <= choices.Count)
                {
                    await Choose(choice - 1);
                }
                else if (OnText is not null)
                {
                    await OnText(line);
                }
                else if (options?.OnBarcodeScannedAction?.Invoke(this, line) is { } scanned)
                {
                    // A scan is tried only when the dialog has no text handler and the options'
                    // barcode action returns a non-null result, which is awaited. Any other line
                    // is dropped, and the loop reads the next one.
                    await scanned;
                }
            }

            return _hidden.Task;
        }

        /// <summary>A list item hides the dialog and goes to the list's action; a button does the same with its action, or the other way round when the options ask to wait for it.</summary>
        private async Task Choose(int index)
        {
            // Indexes below Items.Count are list items and the rest map to buttons, so with 3
            // items, index 3 is button 0.
            if (index < Items.Count)
            {
                await Hide();
                await OnSelected!(this, Items[index]);
                return;
            }

            var action = Buttons[index - Items.Count].Action;
            // In waiting mode, an action that throws leaves the dialog shown, and the exception
            // passes out through Show. An action that hides the dialog itself causes no trouble,
            // because the task completes only once.
            if (options?.WaitForOnClickActionCompletionBeforeHidingDialog ?? false)
            {
                await action(this);
                await Hide();
            }
            else
            {
                await Hide();
                await action(this);
            }
        }

        public Task Hide()
        {
            // TrySetResult completes the task on the first call and ignores later ones, so Hide
            // can be called any number of times.
            _hidden.TrySetResult();
            return Task.CompletedTask;
        }

        public Task MakeDialogDisabledAndShowProgressBar() => Task.CompletedTask;

        public bool CurrentlyFocusedControlHandleInput() => false;

        /// <summary>
        /// Completes the same task as Hide, so a waiting Show loop ends once its current read
        /// returns.
        /// </summary>
        public void Dispose() => _hidden.TrySetResult();
    }
}
