/*
 * Runs an external command through CliWrap, either buffered to completion or as a streamed
 * background process, and sends progress lines to an optional output handler or an appending log
 * file. The fluent With* methods change shared fields, so they must all be called before Run or
 * RunInBackground. Both run paths hand each attempt to RetryService.Do with the optional retry
 * model. Background runs record the child's pid in a file named after the friendly command name. A
 * later background start and Dispose both read that file to kill a process left behind.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CliWrap;
using CliWrap.Buffered;
using CliWrap.EventStream;
using EasyStorage.Common.Infrastructure.Retry;

namespace EasyStorage.Common.Infrastructure.Cli;

public class CliService : IDisposable
{
    private readonly string _userFriendlyCommandName;
    private readonly string _command;
    private Command _cli;
    private Action<string>? _outputAction;
    private StreamWriter? _logFileWriter;
    /// <summary>
    /// Relative file name, so it resolves against the current directory of this process, not the
    /// command's working directory; two services with the same friendly name share one file.
    /// </summary>
    private readonly string _startedFileName;
    private bool _throwOnNonZeroExitCode;
    private RetryModel? _retryModel;

    public CliService(string userFriendlyCommandName, string command, params string[] arguments)
    {
        _userFriendlyCommandName = userFriendlyCommandName;
        _command = command;
        _startedFileName = $"cli-{userFriendlyCommandName}-started";

        // Validation is turned off so CliWrap never throws on a non-zero exit; exit codes are
        // checked only by ThrowIfInvalidExitCode, and only after ThrowOnNonZeroExitCode.
        var cli = CliWrap.Cli.Wrap(command)
            .WithArguments(arguments)
            .WithValidation(CommandResultValidation.None);

        _cli = cli;
    }

    public CliService WithWorkingDirectory(string workingDirectory)
    {
        _cli = _cli.WithWorkingDirectory(workingDirectory);

        return this;
    }

    public CliService WithOutputHandler(Action<string> outputAction)
    {
        _outputAction = outputAction;
        
        return this;
    }

    public CliService WithLogFile(string logFilePath)
    {
        _logFileWriter = new StreamWriter(
            new FileStream(logFilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
        { AutoFlush = true };

        // Replaces any handler set earlier, and a later WithOutputHandler replaces this one.
        // AutoFlush and FileShare.ReadWrite let the log be read while the tool is still writing.
        _outputAction = line => _logFileWriter.WriteLine(line);

        return this;
    }

    public CliService WithRetryOnError(RetryModel retryModel)
    {
        _retryModel = retryModel;

        return this;
    }

    public CliService ThrowOnNonZeroExitCode()
    {
        _throwOnNonZeroExitCode = true;
        
        return this;
    }

    public async Task<BufferedCommandResult> Run(CancellationToken cancellationToken = default)
    {
        return await RetryService.Do(callback, _retryModel);
        
        async Task<BufferedCommandResult> callback()
        {
            return await RunInternal(cancellationToken);
        }
    }
    
    /// <summary>
    /// Each attempt logs the command details again, then logs the whole buffered stdout and stderr
    /// as one string each before checking the exit code.
    /// </summary>
    private async Task<BufferedCommandResult> RunInternal(CancellationToken cancellationToken = default)
    {
        LogCommandDetails();

        var result = await _cli.ExecuteBufferedAsync(cancellationToken);

        LogOutput(result.StandardOutput, result.StandardError, result.ExitCode);
        ThrowIfInvalidExitCode(result.ExitCode);

        return result;
    }

    /// <summary>
    /// Returns at once. TokenFound completes when startup is seen, Finished with true on a normal
    /// end, and Error faults with the final exception; Finished and Error never both complete.
    /// </summary>
    public RunInBackgroundModel RunInBackground(CancellationToken cancellationToken = default, string? waitForOutputText = null)
    {
        var tokenFoundCompletionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        var finishedCompletionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        var errorCompletionSource = new TaskCompletionSource<Exception>(TaskCreationOptions.RunContinuationsAsynchronously);

        // If the token is already cancelled before this task starts, the delegate never runs and
        // none of the three tasks complete.
        var _ = Task.Run(async () =>
        {
            try
            {
                var isControlToken =
                    await RetryService.Do(callback, _retryModel);

                async Task<bool> callback()
                {
                    return await RunInBackgroundInternal(tokenFoundCompletionSource, cancellationToken, waitForOutputText);
                }
                
                // Reached only after the stream ends without throwing, which means the process has
                // exited.
                finishedCompletionSource.SetResult(isControlToken);
            }
            catch (Exception exception)
            {
                errorCompletionSource.SetException(exception);
            }
        }, cancellationToken);

        return new RunInBackgroundModel(tokenFoundCompletionSource.Task, finishedCompletionSource.Task, errorCompletionSource.Task);
    }

    private async Task<bool> RunInBackgroundInternal(TaskCompletionSource<bool> tokenFoundCompletionSource, CancellationToken cancellationToken = default, string? waitForOutputText = null)
    {
        LogCommandDetails();
        // Must run before listening so a leftover process from an earlier run is killed and its
        // pid file removed before the new pid is written.
        HandleRunInBackgroundPidFile();

        await foreach (var line in _cli.ListenAsync(cancellationToken))
        {
            HandleRunInBackgroundOutput(waitForOutputText, line, tokenFoundCompletionSource);
        }

        DeletePidFile();

        // The completion source is shared across retries, so once the token was seen on any
        // attempt, a later exit without it no longer throws. A throw here hands the attempt to
        // RetryService.
        if (!string.IsNullOrWhiteSpace(waitForOutputText) && !tokenFoundCompletionSource.Task.IsCompleted)
        {
            throw new Exception($"Command '{_userFriendlyCommandName}' exited before startup token '{waitForOutputText}' was found.");
        }

        return true;
    }

    private void HandleRunInBackgroundOutput(string? waitForOutputText, CommandEvent line, TaskCompletionSource<bool> tokenFoundCompletionSource)
    {
        switch (line)
        {
            case StartedCommandEvent started:
                _outputAction?.Invoke($"{_userFriendlyCommandName} Pid: {started.ProcessId}");
                // Overwrites the pid file, so only the newest process is remembered.
                System.IO.File.WriteAllText(_startedFileName, started.ProcessId.ToString());

                // With no text to wait for, the process counts as ready once it has started.
                if (string.IsNullOrWhiteSpace(waitForOutputText))
                {
                    tokenFoundCompletionSource.TrySetResult(true);
                }

                break;

            case StandardOutputCommandEvent stdOut:
                _outputAction?.Invoke($"{_userFriendlyCommandName}: {stdOut.Text}");

                // Matching is an ordinal substring test on each line. Only the first match counts,
                // because TrySetResult ignores later calls.
                if (!string.IsNullOrWhiteSpace(waitForOutputText) && stdOut.Text.Contains(waitForOutputText))
                {
                    tokenFoundCompletionSource.TrySetResult(true);
                }

                break;

            case StandardErrorCommandEvent stdErr:
                _outputAction?.Invoke($"{_userFriendlyCommandName}: {stdErr.Text}");

                if (!string.IsNullOrWhiteSpace(waitForOutputText) && stdErr.Text.Contains(waitForOutputText))
                {
                    // The startup text seen on stderr still releases TokenFound, but with false,
                    // so callers can tell the two streams apart.
                    tokenFoundCompletionSource.TrySetResult(false);
                }

                break;

            case ExitedCommandEvent exited:
                _outputAction?.Invoke($"{_userFriendlyCommandName} Exit code: {exited.ExitCode}");
                ThrowIfInvalidExitCode(exited.ExitCode);

                break;
        }
    }

    private void ThrowIfInvalidExitCode(int exitCode)
    {
        // Any non-zero exit code throws, but only when opted in.
        if (_throwOnNonZeroExitCode && exitCode != 0)
        {
            throw new CliServiceException(_userFriendlyCommandName, exitCode, _cli.TargetFilePath, _cli.Arguments);
        }
    }

    private void HandleRunInBackgroundPidFile()
    {
        if (System.IO.File.Exists(_startedFileName))
        {
            var readAllText = System.IO.File.ReadAllText(_startedFileName);

            if (int.TryParse(readAllText, out var pid))
            {
                var process = Process
                    .GetProcesses()
                    .FirstOrDefault(p => p.Id == pid);

                // Kills only when the target path contains the process name, a case-sensitive
                // test, as a guard against a pid that has been reused by an unrelated program.
                if (process != null && _cli.TargetFilePath.Contains(process.ProcessName))
                {
                    process.Kill();
                }

                // The file is removed even when no process was killed; unparsable content leaves
                // it in place.
                DeletePidFile();
            }
        }
    }

    private static void TryKillFromStartedFile(string userFriendlyCommandName, string command, Action<string>? outputAction)
    {
        var startedFileName = $"cli-{userFriendlyCommandName}-started";
        if (!System.IO.File.Exists(startedFileName))
        {
            return;
        }

        try
        {
            var readAllText = System.IO.File.ReadAllText(startedFileName);
            if (!int.TryParse(readAllText, out var pid))
            {
                return;
            }

            var process = Process
                .GetProcesses()
                .FirstOrDefault(p => p.Id == pid);

            if (process == null || process.HasExited)
            {
                return;
            }

            // The reverse test of the one in HandleRunInBackgroundPidFile: the process name must
            // contain the command's file name without directory or extension, ignoring case. With
            // command "tool" and process name "Tool" it kills; with command "bin/tool.exe" the
            // name "tool" still matches.
            if (!string.IsNullOrWhiteSpace(command) &&
                process.ProcessName.IndexOf(Path.GetFileNameWithoutExtension(command), StringComparison.OrdinalIgnoreCase) < 0)
            {
                outputAction?.Invoke(
                    $"{userFriendlyCommandName} skip kill for pid {pid} process '{process.ProcessName}'");
                return;
            }

            outputAction?.Invoke($"{userFriendlyCommandName} force killing process tree for pid {pid} ({process.ProcessName})");

            // Try process tree kill first. This may not be available on all target frameworks.
            var killTreeMethod = typeof(Process).GetMethod("Kill", new[] { typeof(bool) });
            if (killTreeMethod != null)
            {
                // Passing true kills the whole process tree; the fallback below ends only the
                // process itself.
                killTreeMethod.Invoke(process, new object[] { true });
            }
            else
            {
                process.Kill();
            }

            // Waits at most 5000 ms, and a timeout is not reported.
            process.WaitForExit(5000);
        }
        catch (Exception ex)
        {
            // Every failure is reported and swallowed so Dispose never throws from here.
            outputAction?.Invoke($"{userFriendlyCommandName} force kill failed: {ex.Message}");
        }
        finally
        {
            try
            {
                // Runs on every path after the file was found, including a skipped kill, so a
                // stale pid is not retried.
                System.IO.File.Delete(startedFileName);
            }
            catch
            {
                // Ignore deletion failures.
            }
        }
    }

    private void DeletePidFile()
    {
        if (System.IO.File.Exists(_startedFileName))
        {
            System.IO.File.Delete(_startedFileName);
        }
    }

    private void LogOutput(string resultStandardOutput, string resultStandardError, int resultExitCode)
    {
        _outputAction?.Invoke($"{_userFriendlyCommandName} Exit code: {resultExitCode}");
        _outputAction?.Invoke($"{_userFriendlyCommandName} Standard output: {resultStandardOutput}");
        _outputAction?.Invoke($"{_userFriendlyCommandName} Standard error: {resultStandardError}");
    }

    private void LogCommandDetails()
    {
        _outputAction?.Invoke($"{_userFriendlyCommandName} Target file path: {_cli.TargetFilePath}");
        _outputAction?.Invoke($"{_userFriendlyCommandName} Arguments: {_cli.Arguments}");
        _outputAction?.Invoke($"{_userFriendlyCommandName} Working dir: {_cli.WorkingDirPath}");
    }

    public record RunInBackgroundModel(Task<bool> TokenFound, Task<bool> Finished, Task<Exception> Error);

    public void Dispose()
    {
        // Runs before the writer is disposed so the kill messages can still reach a log file
        // handler.
        TryKillFromStartedFile(_userFriendlyCommandName, _command, _outputAction);
        _logFileWriter?.Dispose();
    }
}
