/*
 * Runs an asynchronous or synchronous operation and, when it throws, logs the error and asks the
 * user through a yes/no dialog whether to try again. The yes handler and the no handler both
 * cancel a token that cuts short the pause after the dialog. The no handler also sets a flag, so
 * the original exception is rethrown instead of retried. Each retry calls Process again, so the
 * operation repeats until it succeeds or the user declines.
 */
using System.Threading;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using EasyStorage.Mobile.Core.Infrastructure.Localization;

namespace EasyStorage.Mobile.Core.Infrastructure.RetryableOperation
{
    public class RetryableOperationService : IRetryableOperationService
    {
        private readonly ILoggerService<RetryableOperationService> _loggerService;
        private readonly IDialogService _dialogService;
        private readonly ILocalizationService _localizationService;
        private readonly IGlobalStateService _globalStateService;

        public RetryableOperationService(
            ILoggerService<RetryableOperationService> loggerService,
            IDialogService dialogService,
            ILocalizationService localizationService,
            IGlobalStateService globalStateService)
        {
            _loggerService = loggerService;
            _dialogService = dialogService;
            _localizationService = localizationService;
            _globalStateService = globalStateService;
        }

        public async Task Process(Func<Task> operation, string operationName)
        {
            try
            {
                await operation();
            }
            catch (Exception e)
            {
                _loggerService.CreateEvent($"Retryable operation failed: {operationName}").AddException(e).LogError();

                var operationCanceledByUser = false;

                // Shared with both dialog handlers below; cancelling it ends the wait that follows
                // the dialog.
                var tokenSource = new CancellationTokenSource();
                var token = tokenSource.Token;

                using (var dialog = await _dialogService.CreateDialogWithTextYesNo(
                    "RetryableOperationFailedFuncDialog",
                    GetRetryableOperationFailedInformation(operationName),
                    (_) =>
                    {
                        tokenSource.Cancel(false);
                        return Task.CompletedTask;
                    },
                    (_) =>
                    {
                        operationCanceledByUser = true;
                        tokenSource.Cancel();
                        return Task.CompletedTask;
                    }))
                {
                    // Show yields a task whose result is itself a task, so both levels are awaited
                    // before the using block disposes the dialog.
                    await await dialog.Show();
                }

                // Waits up to 36 seconds unless a handler has already cancelled the token.
                // ContinueWith absorbs the cancellation, so the method carries on instead of
                // throwing TaskCanceledException. If the dialog closes without either handler
                // running, the full pause passes before the retry.
                await Task.Delay(36000, token)
                    .ContinueWith(_ => { });

                if (operationCanceledByUser)
                {
                    LogInfoAboutCanceledRetryableOperation(operationName);
                    // Rethrows the operation's original exception to the caller, keeping its stack
                    // trace.
                    throw;
                }

                // Retries by re-entering this overload; a new failure shows a new dialog, so
                // retries have no upper bound.
                await Process(() => operation(), operationName);
            }
        }

        /// <summary>
        /// Same flow as the asynchronous overload, for an operation that runs synchronously; only
        /// the dialog name differs.
        /// </summary>
        public async Task Process(Action operation, string operationName)
        {
            try
            {
                operation();
            }
            catch (Exception e)
            {
                _loggerService.CreateEvent($"Retryable operation failed: {operationName}").AddException(e).LogError();

                var operationCanceledByUser = false;

                var tokenSource = new CancellationTokenSource();
                var token = tokenSource.Token;

                using (var dialog = await _dialogService.CreateDialogWithTextYesNo(
                    "RetryableOperationFailedActionDialog",
                    GetRetryableOperationFailedInformation(operationName),
                    (_) =>
                    {
                        tokenSource.Cancel(false);
                        return Task.CompletedTask;
                    },
                    (_) =>
                    {
                        operationCanceledByUser = true;
                        tokenSource.Cancel();
                        return Task.CompletedTask;
                    }))
                {
                    await await dialog.Show();
                }

                await Task.Delay(36000, token)
                    .ContinueWith(_ => { });

                if (operationCanceledByUser)
                {
                    LogInfoAboutCanceledRetryableOperation(operationName);
                    throw;
                }

                await Process(() => operation(), operationName);
            }
        }

        private void LogInfoAboutCanceledRetryableOperation(string operationName)
        {
            // Reads the current user's id from global state for the log entry.
            _loggerService.CreateEvent($"Retryable operation canceled. Operation: {operationName}. UserId {_globalStateService.UserData.Id}").LogInfo();
        }

        private string GetRetryableOperationFailedInformation(string operationName)
        {
            // Dialog text is the operation name on the first line, then the localized retry hint
            // after a CRLF.
            return $"{operationName}\r\n{_localizationService.GetString("global_retryable_operation_retry_information_base")}";
        }
    }
}
