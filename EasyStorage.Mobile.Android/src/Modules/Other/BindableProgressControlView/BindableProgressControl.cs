/*
 * Queues progress-indicator changes and applies them one at a time to a lazily created
 * ProgressDialog. Callers enqueue a ProgressChangeModel with AddChange, then call ApplyChange,
 * which dequeues a single change and applies its message, dismissibility and visibility.
 * HideProgressAndInitializeState closes the dialog, drops pending changes and resets state. The
 * queue and its lock are static, so all instances share pending changes, while each instance has
 * its own dialog. Visibility changes are reported to LoggerProgressVisibleService, and a user
 * dismissal logs a warning with the queue contents and the recorded actions.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;

using Android.Content;

using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.Logger;

namespace EasyStorage.Mobile.Android.Modules.Other.BindableProgressControlView
{
    public class BindableProgressControl
    {
        private static readonly ConcurrentQueue<ProgressChangeModel> Queue = new ConcurrentQueue<ProgressChangeModel>();

        private static readonly Object Lock = new Object();

        private readonly Context _context;

        private readonly ILoggerService<BindableProgressControl> _loggerService;
        private readonly LoggerProgressVisibleService _loggerProgressVisibleService;

        private ProgressDialog _dialog;

        private bool _isVisible;
        private string _message;

        public BindableProgressControl(Context context, ILoggerService<BindableProgressControl> loggerService, LoggerProgressVisibleService loggerProgressVisibleService)
        {
            _context = context;

            _loggerService = loggerService;
            _loggerProgressVisibleService = loggerProgressVisibleService;
        }

        public void HideProgressAndInitializeState()
        {
            lock (Lock)
            {
                _dialog?.Dismiss();

                _isVisible = false;
                // Dropping the dialog means the next visible change builds a new one.
                _dialog = null;

                Queue.Clear();

                _loggerProgressVisibleService.LogProgressInvisible();
            }
        }

        public void AddChange(ProgressChangeModel progressChangeModel)
        {
            lock (Lock)
            {
                Queue.Enqueue(progressChangeModel);
            }
        }

        public void ApplyChange()
        {
            _loggerProgressVisibleService.AddAction("Apply change");

            lock (Lock)
            {
                // Applies at most one change per call: with two changes queued, the first call
                // applies only the first. With an empty queue, only the Apply change action is
                // recorded.
                if (Queue.TryDequeue(out var change))
                {
                    _loggerProgressVisibleService.AddAction($"Apply change {change.ProgressId}", new { IsVisible, ChangeIsVisible = change.IsVisible });

                    // The message is applied even when it is null, while a null CanDismiss or
                    // IsVisible leaves the current value as it is.
                    Message = change.Message;

                    if (change.CanDismiss.HasValue)
                    {
                        CanDismiss = change.CanDismiss.Value;
                    }

                    if (change.IsVisible.HasValue)
                    {
                        IsVisible = change.IsVisible.Value;
                    }

                    _loggerProgressVisibleService.AddAction($"Apply change finished {change.ProgressId}", new { IsVisible, ChangeIsVisible = change.IsVisible });
                }
            }
        }

        public bool CanDismiss { get; set; }

        private string Message
        {
            set
            {
                _message = value;

                _dialog?.SetText(_message);
            }
        }

        private bool IsVisible
        {
            get => _isVisible;
            set
            {
                _loggerProgressVisibleService.AddAction("Inside IsVisible setting", new { value, _isVisible });

                // Showing a dialog that is already visible does nothing here, though the Message
                // set in ApplyChange has already updated its text.
                if (value && _isVisible)
                {
                    return;
                }

                if (value)
                {
                    // The dialog is created once and reused. The touch callback checks CanDismiss
                    // when the touch happens and keeps the dialog instance, so a later show reuses
                    // it.
                    _dialog ??= new ProgressDialog(_context, () =>
                    {
                        if (CanDismiss)
                        {
                            _dialog?.Dismiss();
                            _isVisible = false;

                            _loggerProgressVisibleService.LogProgressInvisible();

                            _loggerService.CreateEvent($"Progress dismissed, time: {_loggerProgressVisibleService.GetDisplayTimeInMiliseconds()}")
                                .AddProperty("Queue", Queue.ToArray().Select(q => $"{q.Message}, {q.IsVisible}, {q.CanDismiss}, {q.ProgressId}"))
                                .AddProperty("Logs", _loggerProgressVisibleService.GetActions())
                                .LogWarning();
                        }
                    });

                    _dialog.SetText(_message);
                    _dialog.Show();

                    _isVisible = true;

                    _loggerProgressVisibleService.LogProgressVisible();
                }
                else
                {
                    // Hiding an already hidden dialog does nothing, so LogProgressInvisible is not
                    // reported twice.
                    if (_isVisible)
                    {
                        _dialog?.Dismiss();
                        _isVisible = false;

                        _loggerProgressVisibleService.LogProgressInvisible();
                    }
                }
            }
        }
    }

    /// <summary>
    /// One queued change: a null IsVisible or CanDismiss leaves that setting alone, and ProgressId
    /// appears only in log entries.
    /// </summary>
    public class ProgressChangeModel
    {
        public string Message { get; set; }
        public bool? IsVisible { get; set; }
        public bool? CanDismiss { get; set; }
        public string ProgressId { get; set; }
    }
}
