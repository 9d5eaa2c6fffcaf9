/*
 * Runs Navireo Sfera COM automation one action at a time on this machine. Each action runs on an
 * STA thread under a time limit. DoAction takes a named mutex, then hands the action to a separate
 * thread. That thread creates a NavireoClass, logs in, reports the Navireo process id, runs the
 * action, and shuts down and releases the COM object. If the limit passes, the calling thread
 * kills the reported process and throws. The mutex is acquired and released on the caller's
 * thread, because only the owning thread can release a Mutex.
 */
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Infrastructure.Threading;
using EasyStorage.Integration.Desktop.Worker.Common.Infrastructure;

using Microsoft.Data.SqlClient;

using System.Diagnostics;
using System.Runtime.InteropServices;
using InsERT;
using static EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Consts.Consts;
using EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.User;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.NavireoSfera
{
    public class NavireoSferaApplication
    {
        /// <summary>
        /// The mutex is static and its name has the Global prefix, so it serializes every instance
        /// in this process and in other processes across sessions on the machine.
        /// </summary>
        private static readonly Mutex ConcurrencyMutex = new Mutex(false, "Global\\EasyStorage.NavireoSferaMutex");

        private readonly ILoggerService<NavireoSferaApplication> _loggerService;
        private readonly SqlConnectionStringBuilder _csBuilder;
        private readonly string? _navireoPassword;
        /// <summary>
        /// Resolved once from the login in the constructor, so creating each instance costs one
        /// database query.
        /// </summary>
        private readonly int _navireoUserId;

        public NavireoSferaApplication(
            ILoggerService<NavireoSferaApplication> loggerService,
            string sqlConnectionString,
            string? navireoLogin,
            string? navireoPassword)
        {
            _loggerService = loggerService;
            _csBuilder = new SqlConnectionStringBuilder(sqlConnectionString);
            _navireoPassword = navireoPassword;

            var userDbService = new UserDbService();
            _navireoUserId = userDbService.GetUserId(sqlConnectionString, navireoLogin);
        }


        /// <summary>
        /// The mutex is taken before the try block. If the wait times out, AcquireMutex throws and
        /// ReleaseMutex is skipped, which fits because the mutex is not owned in that case.
        /// </summary>
        public void DoAction(Action<NavireoClass> action, string name)
        {
            AcquireMutex();
            try
            {
                RunOnStaThreadWithTimeout(action, name);
            }
            finally
            {
                ReleaseMutex();
            }
        }

        private void RunOnStaThreadWithTimeout(Action<NavireoClass> action, string name)
        {
            var navireoProcessId = 0;

            try
            {
                // The process id is written on the worker thread and read here after a timeout,
                // and Volatile keeps that read from seeing a stale 0. The callback logs the
                // outcome of an action that ends after the caller has stopped waiting.
                ThreadRunner.Run(() => DoActionOnCurrentThread(action, name, (processId) => Volatile.Write(ref navireoProcessId, processId)),
                    ApartmentState.STA,
                    SferaActionTimeout,
                    (exception) => LogFinishedAfterTimeout(name, exception));
            }
            catch (TimeoutException)
            {
                // A zero id means login had not finished, and KillNavireoProcess then only logs.
                // The exception is thrown either way, reading "timed out after 300 seconds" with
                // the 5-minute limit.
                KillNavireoProcess(Volatile.Read(ref navireoProcessId), name);
                throw new EasyStorageExternalSystemException($"Navireo action '{name}' timed out after {SferaActionTimeout.TotalSeconds} seconds.");
            }
        }

        private void LogFinishedAfterTimeout(string name, Exception exception)
        {
            // A null exception means the abandoned action completed without error.
            var logEvent = _loggerService.CreateEvent($"Action finished after timeout - thread was abandoned")
                .AddProperty("ActionName", name).AddProperty("Succeeded", exception == null);
            if (exception != null)
            {
                logEvent.AddException(exception);
            }
            logEvent.LogWarning();
        }

        private void KillNavireoProcess(int processId, string name)
        {
            // 0 is the initial value of navireoProcessId, so it means no Navireo process was
            // reported.
            if (processId == 0)
            {
                _loggerService.CreateEvent($"Process not killed - Navireo was not started before timeout")
                    .AddProperty("ActionName", name)
                    .LogWarning();
                return;
            }
            // When the COM server runs in-process, killing that process would kill the worker
            // itself.
            if (processId == Environment.ProcessId)
            {
                _loggerService.CreateEvent($"Process not killed - Navireo runs inside the worker process")
                    .AddProperty("ActionName", name).AddProperty("ProcessId", processId)
                    .LogError();
                return;
            }

            try
            {
                using var process = Process.GetProcessById(processId);

                process.Kill();

                // Waits up to SferaProcessKillWaitTimeout, which is 30 seconds, for the process to
                // actually end after Kill.
                if (!process.WaitForExit(SferaProcessKillWaitTimeout))
                {
                    _loggerService.CreateEvent($"Process did not exit after kill")
                        .AddProperty("ActionName", name).AddProperty("ProcessId", processId)
                        .LogError();
                    return;
                }

                _loggerService.CreateEvent($"Process killed after timeout")
                    .AddProperty("ActionName", name).AddProperty("ProcessId", processId)
                    .LogWarning();
            }
            catch (Exception exception)
            {
                // Errors, including GetProcessById failing because the process already exited, are
                // logged and swallowed, so the caller still throws its timeout exception.
                _loggerService.CreateEvent($"Error killing Navireo process").AddProperty("ActionName", name)
                    .AddProperty("ProcessId", processId).AddException(exception)
                    .LogError();
            }
        }

        private void DoActionOnCurrentThread(
            Action<NavireoClass> action,
            string name,
            Action<int> onNavireoStarted)
        {
            NavireoClass? navireo = null;
            // Set only after Login returns, so Shutdown calls Zakoncz only for a session that
            // logged in.
            var loginSuccess = false;

            try
            {
                navireo = new NavireoClass();

                Login(navireo);
                loginSuccess = true;
                // The id is reported right after login, so a timeout during the action can still
                // locate the process to kill.
                var processId = navireo.IdentyfikatorProcesu;
                onNavireoStarted.Invoke(processId);

                _loggerService.CreateEvent($"Application instance created")
                .AddProperty("ProcessId", processId)
                .LogInfo();

                ExecuteAction(navireo, action, name);
            }
            catch (COMException comException)
            {
                _loggerService.CreateEvent($"Action failed")
                    .AddProperty("ActionName", name)
                    .AddException(comException)
                    .LogError();

                // Only COM errors are wrapped. Other exceptions propagate unchanged, and in both
                // cases the finally block still shuts Navireo down.
                throw new EasyStorageExternalSystemException(comException.Message);
            }
            finally
            {
                Shutdown(navireo, loginSuccess);
            }
        }


        private void AcquireMutex()
        {
            _loggerService.CreateEvent($"Mutex - acquiring").LogInfo();

            try
            {
                // With the default limits this wait is 390 seconds, which is longer than one hung
                // action plus its kill wait, so the current holder's timeout and kill can finish
                // first.
                if (!ConcurrencyMutex.WaitOne(SferaMutexWaitTimeout))
                {
                    throw new EasyStorageExternalSystemException($"Timed out after {SferaMutexWaitTimeout.TotalSeconds} seconds waiting for another Navireo operation to finish.");
                }
            }
            catch (AbandonedMutexException exception)
            {
                // WaitOne throws this when the previous owner thread ended without releasing the
                // mutex. The calling thread still owns the mutex afterwards, so execution
                // continues.
                _loggerService.CreateEvent($"Mutex - acquired abandoned mutex")
                    .AddException(exception).LogWarning();
            }

            _loggerService.CreateEvent($"Mutex - acquired").LogInfo();
        }

        private void Login(NavireoClass navireo)
        {
            // Server, authentication mode, SQL credentials and database come from the connection
            // string. The user id resolved in the constructor and the Navireo password are passed
            // last.
            navireo.Zaloguj(
                _csBuilder.DataSource,
                _csBuilder.IntegratedSecurity ? AutentykacjaEnum.tsrNTAutentykacja : AutentykacjaEnum.tsrAutentykacjaSerwera,
                _csBuilder.UserID,
                _csBuilder.Password,
                _csBuilder.InitialCatalog,
                String.Empty,
                String.Empty,
                AutentykacjaEnum.tsrAutentykacjaSerwera,
                _navireoUserId,
                _navireoPassword
            );
        }

        private void ExecuteAction(
            NavireoClass navireo,
            Action<NavireoClass> action,
            string name)
        {
            _loggerService.CreateEvent($"Action starting")
                .AddProperty("ActionName", name)
                .LogInfo();

            var stopwatch = Stopwatch.StartNew();

            try
            {
                action.Invoke(navireo);
            }
            finally
            {
                stopwatch.Stop();
            }

            // This line is reached only when the action returns normally. An exception from the
            // action skips this log and propagates.
            _loggerService.CreateEvent($"Action finished")
                .AddProperty("ActionName", name)
                .AddProperty("ElapsedSeconds", stopwatch.Elapsed.TotalSeconds)
                .LogInfo();
        }

        private void Shutdown(NavireoClass? navireo, bool loginSuccess)
        {
            // Zakoncz is called only after a successful login, and a false return is logged rather
            // than thrown.
            if (loginSuccess)
            {
                try
                {
                    if (navireo != null && !navireo.Zakoncz())
                    {
                        _loggerService.CreateEvent($"Did not close - Zakoncz returned false.").LogError();
                    }
                }
                catch (Exception exception)
                {
                    _loggerService.CreateEvent($"Error closing Navireo.")
                        .AddException(exception)
                        .LogError();
                }
            }
            // The COM release is attempted even after a failed login. Its errors are logged and
            // never thrown, so they cannot replace the exception already leaving
            // DoActionOnCurrentThread.
            try
            {
                navireo.FinalReleaseComObject();
            }
            catch (Exception exception)
            {
                _loggerService.CreateEvent($"Error releasing Navireo COM.")
                    .AddException(exception)
                    .LogError();
            }
        }


        private void ReleaseMutex()
        {
            _loggerService.CreateEvent($"Mutex - releasing").LogInfo();

            try
            {
                // DoAction calls this on the same thread as AcquireMutex, which the mutex
                // requires. Failures are logged rather than thrown, so they do not hide the
                // action's own result.
                ConcurrencyMutex.ReleaseMutex();
                _loggerService.CreateEvent($"Mutex - released").LogInfo();
            }
            catch (Exception exception)
            {
                _loggerService.CreateEvent($"Error releasing Navireo sfera mutex.")
                    .AddException(exception)
                    .LogError();
            }
        }
    }
}
