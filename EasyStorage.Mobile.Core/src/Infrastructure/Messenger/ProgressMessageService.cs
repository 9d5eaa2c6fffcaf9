/*
 * Manages a stack of overlapping progress requests and reports changes through OnProgressChanged,
 * whose arguments are visible, canDismiss, message and progressId. A show pushes a request and
 * schedules its display after a delay. A hide removes one request and cancels its token, so a
 * request hidden before its delay ends never reaches the callback. The stack, visibility flag and
 * lock are static and shared by all instances, while the current message and the callback belong
 * to each instance. Each step is also written to the LoggerProgressVisibleService action log.
 */
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.Settings;
using Microsoft.Extensions.Options;

namespace EasyStorage.Mobile.Core.Infrastructure.Messenger;

public class ProgressMessageService : IProgressMessageService
{
    private readonly ILocalizationService _localizationService;
    private readonly IOptions<ProgressOptions> _progressOptions;
    private readonly LoggerProgressVisibleService _loggerProgressVisibleService;

    private static readonly object ProgressLock = new();
    private static bool _isProgressVisible;
    private static Stack<ProgressMessageInstanceModel> _progressMessageInstances = new();

    private string _progressMessage;
    public Action<bool?, bool?, string, string?>? OnProgressChanged { get; set; }

    public ProgressMessageService(
        ILocalizationService localizationService,
        IOptions<ProgressOptions> progressOptions,
        LoggerProgressVisibleService loggerProgressVisibleService)
    {
        _localizationService = localizationService;
        _progressOptions = progressOptions;
        _loggerProgressVisibleService = loggerProgressVisibleService;

        // Every new instance cancels all pending requests and clears the shared stack, so
        // constructing a second service resets the one already in use.
        CancellAllProgressMessagesAndReInitializeState();
    }

    public static void CancellAllProgressMessagesAndReInitializeState()
    {
        lock (ProgressLock)
        {
            while (_progressMessageInstances.Count > 0)
            {
                ProgressMessageInstanceModel progressInstance = _progressMessageInstances.Pop();
                progressInstance.CancellationTokenSource.Cancel(false);
            }

            _progressMessageInstances = new Stack<ProgressMessageInstanceModel>();
            _isProgressVisible = false;
        }
    }

    public void UpdateProgressMessage(string message)
    {
        lock (ProgressLock)
        {
            _progressMessage = message;
            // Passes null for visibility and dismissibility and no id, so only the text is
            // reported.
            OnProgressChanged?.Invoke(null, null, _progressMessage, null);
        }
    }

    public void ShowProgressMessage(
        string message,
        bool startImmediately = false,
        bool canDismiss = true,
        string? progressId = null)
    {
        _loggerProgressVisibleService.AddAction($"Showing progress {progressId}");

        lock (ProgressLock)
        {
            ProgressMessageInstanceModel progressInstance = new ProgressMessageInstanceModel
            {
                ProgressId = progressId,
                Message = !string.IsNullOrEmpty(message)
                    ? message
                    : _localizationService.GetString("global_show_progress_message"),
                CancellationTokenSource = new CancellationTokenSource(),
                CanDismiss = canDismiss
            };

            _progressMessageInstances.Push(progressInstance);

            _loggerProgressVisibleService.AddAction($"Showing progress scheduled {progressId}");

            // Task.Delay takes milliseconds; with a TimeoutBeforeShowProgress of 500, a hide
            // within 500 ms cancels the token and the display never fires, so quick operations
            // show no indicator.
            Task.Delay(startImmediately ? 0 : _progressOptions.Value.TimeoutBeforeShowProgress, progressInstance.CancellationTokenSource.Token)
                .ContinueWith(_ =>
                {
                    lock (ProgressLock)
                    {
                        _loggerProgressVisibleService.AddAction($"Showing progress callback {progressId}");

                        // Re-checked under the lock because a hide may cancel the token after the
                        // delay finished but before this callback acquired the lock.
                        if (progressInstance.CancellationTokenSource.Token.IsCancellationRequested == false)
                        {
                            _loggerProgressVisibleService.AddAction($"Showing progress callback not cancelled {progressId}");

                            _progressMessage = progressInstance.Message;

                            if (_isProgressVisible == false)
                            {
                                _isProgressVisible = true;
                            }

                            _loggerProgressVisibleService.AddAction($"Showing progress invoke {progressId}");
                            OnProgressChanged?.Invoke(_isProgressVisible, progressInstance.CanDismiss, _progressMessage, progressId);
                        }
                    }
                }, progressInstance.CancellationTokenSource.Token);
        }
    }

    private static ProgressMessageInstanceModel RemoveProgressInstance(string progressId)
    {
        // First throws when no request has this id, which is why the caller checks with Any first;
        // with duplicate ids, the one nearest the top is taken.
        ProgressMessageInstanceModel target = _progressMessageInstances.First(p => p.ProgressId == progressId);
        // A Stack enumerates top to bottom and its constructor pushes in sequence, so Reverse
        // keeps the order: with A, B, C pushed and B removed, C, A reverses to A, C, and C stays
        // on top.
        _progressMessageInstances = new Stack<ProgressMessageInstanceModel>(_progressMessageInstances.Where(p => p != target).Reverse());
        return target;
    }

    public void HideProgressMessage(string? progressId = null)
    {
        _loggerProgressVisibleService.AddAction($"Hiding progress invoke {progressId}");

        lock (ProgressLock)
        {
            if (_progressMessageInstances.Count > 0)
            {
                _loggerProgressVisibleService.AddAction($"Hiding progress has messages {progressId}", new { _progressMessageInstances.Count });

                // An id that matches no request falls back to popping the top request, as does a
                // null id.
                ProgressMessageInstanceModel progressInstance = progressId != null && _progressMessageInstances.Any(p => p.ProgressId == progressId)
                    ? RemoveProgressInstance(progressId)
                    : _progressMessageInstances.Pop();

                _loggerProgressVisibleService.AddAction($"Hiding progress has messages {progressId}", new { progressInstance.ProgressId, _progressMessageInstances.Count });

                progressInstance.CancellationTokenSource.Cancel(false);

                if (_progressMessageInstances.Count == 0)
                {
                    _progressMessage = string.Empty;
                    _isProgressVisible = false;
                }
                else
                {
                    // With requests left, visibility stays as it was and the text falls back to
                    // the top request's message.
                    _progressMessage = _progressMessageInstances.Peek().Message;
                }
            }
            else
            {
                _progressMessage = string.Empty;
                _isProgressVisible = false;
            }

            _loggerProgressVisibleService.AddAction($"Hiding progress invoke {progressId}", new { _isProgressVisible });

            OnProgressChanged?.Invoke(_isProgressVisible, null, _progressMessage, progressId);
        }
    }
}
