/*
 * Runs one ERP automation action at a time against a fresh ERP process. DoAction takes a
 * machine-wide named mutex on the calling thread and hands the work to a separate STA thread. That
 * thread builds the GT launcher from the SQL connection string, starts the ERP application,
 * records its process id, hides its window, runs the caller's action and shuts everything down. If
 * the STA thread overruns SferaActionTimeout, the calling thread kills the recorded process and
 * throws, while the abandoned thread logs its late end.
 */
using System.Runtime.CompilerServices;

using Microsoft.Data.SqlClient;

using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Infrastructure.Threading;
using EasyStorage.Integration.Desktop.Worker.Common.Infrastructure;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Const;

using InsERT;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.SubiektSfera
{
    public class SubiektSferaApplication
    {
        /// <summary>
        /// The Global\\ prefix shares this name across every process and session on the machine,
        /// and the static field shares it across all instances, so ERP runs from any worker happen
        /// one at a time.
        /// </summary>
        private static readonly Mutex ConcurrencyMutex = new Mutex(false, "Global\\EasyStorage.SubiektSferaMutex");
        private readonly ILoggerService<SubiektSferaApplication> _loggerService;
        private readonly string _sqlConnectionString;
        private readonly string _subiektLogin;
        private readonly string _subiektPassword;

        public SubiektSferaApplication(ILoggerService<SubiektSferaApplication> loggerService, string sqlConnectionString, string subiektLogin, string subiektPassword)
        {
            _loggerService = loggerService;
            _sqlConnectionString = sqlConnectionString;
            _subiektLogin = subiektLogin;
            _subiektPassword = subiektPassword;
        }

        /// <summary>
        /// AcquireMutex sits before the try, so a failed or timed-out wait never reaches
        /// ReleaseMutex on a mutex this thread does not own. A mutex is owned by a thread, which is
        /// why both acquire and release stay on the calling thread and not on the STA worker.
        /// </summary>
        public void DoAction(Action<InsERT.Subiekt> action, string name)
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

        /// <summary>
        /// Runs the whole ERP session on an STA thread limited by SferaActionTimeout; a finish that
        /// comes after the timeout is only reported through LogFinishedAfterTimeout.
        /// </summary>
        private void RunOnStaThreadWithTimeout(Action<InsERT.Subiekt> action, string name)
        {
            // No post-timeout teardown is attempted - releasing the GT or Subiekt COM wrappers, or calling Zakoncz(),
            // would marshal the open call back to the abandoned thread and throw RPC_E_WRONG_THREAD.
            var subiektProcessId = 0;

            try
            {
                ThreadRunner.Run(
                    () => this.DoActionOnCurrentThread(action, name, processId =>
                    {
                        // The STA thread writes the id and the calling thread reads it after a
                        // timeout. Volatile keeps that read from seeing a stale value, and the id
                        // stays 0 when the ERP process never started.
                        Volatile.Write(ref subiektProcessId, processId);
                    }),
                    ApartmentState.STA,
                    Consts.SferaActionTimeout,
                    exception => this.LogFinishedAfterTimeout(name, exception));
            }
            catch (TimeoutException)
            {
                // After a timeout, killing the recorded process is the only cleanup. The caller
                // then gets an external-system exception whose message states the limit of 300
                // seconds.
                this.KillSubiektProcess(Volatile.Read(ref subiektProcessId), name);
                throw new EasyStorageExternalSystemException($"Subiekt action '{name}' timed out after {Consts.SferaActionTimeout.TotalSeconds} seconds.");
            }
        }

        /// <summary>
        /// Callback for an action that ends after its timeout; Succeeded is true when it ended
        /// without an exception, and otherwise the exception is attached.
        /// </summary>
        private void LogFinishedAfterTimeout(string name, Exception? exception)
        {
            var eventBuilder = this._loggerService
                .CreateEvent(FormattableStringFactory.Create($"Action finished after timeout - thread was abandoned"))
                .AddProperty("ActionName", name)
                .AddProperty("Succeeded", exception == null);

            if (exception != null)
            {
                eventBuilder.AddException(exception);
            }

            eventBuilder.LogWarning();
        }

        /// <summary>
        /// Skips the kill and logs when no process id was recorded, or when the id is the worker's
        /// own, since killing it would end the worker itself. Otherwise it kills the process and
        /// waits up to SferaProcessKillWaitTimeout for it to exit. Every failure is logged, not
        /// thrown, so the timeout exception that follows is not replaced.
        /// </summary>
        private void KillSubiektProcess(int processId, string name)
        {
            if (processId == 0)
            {
                this._loggerService
                    .CreateEvent(FormattableStringFactory.Create($"Process not killed - Subiekt was not started before timeout"))
                    .AddProperty("ActionName", name)
                    .LogWarning();
                return;
            }

            if (processId == Environment.ProcessId)
            {
                this._loggerService
                    .CreateEvent(FormattableStringFactory.Create($"Process not killed - Subiekt runs inside the worker process"))
                    .AddProperty("ActionName", name)
                    .AddProperty("ProcessId", processId)
                    .LogError();
                return;
            }

            try
            {
                using (var process = System.Diagnostics.Process.GetProcessById(processId))
                {
                    process.Kill();

                    if (!process.WaitForExit(Consts.SferaProcessKillWaitTimeout))
                    {
                        this._loggerService
                            .CreateEvent(FormattableStringFactory.Create($"Process did not exit after kill"))
                            .AddProperty("ActionName", name)
                            .AddProperty("ProcessId", processId)
                            .LogError();
                        return;
                    }
                }

                this._loggerService
                    .CreateEvent(FormattableStringFactory.Create($"Process killed after timeout"))
                    .AddProperty("ActionName", name)
                    .AddProperty("ProcessId", processId)
                    .LogWarning();
            }
            catch (Exception exception)
            {
                this._loggerService
                    .CreateEvent(FormattableStringFactory.Create($"Error killing Subiekt process"))
                    .AddProperty("ActionName", name)
                    .AddProperty("ProcessId", processId)
                    .AddException(exception)
                    .LogError();
            }
        }

        /// <summary>
        /// The process id is passed out right after start, before the window is hidden or the
        /// action runs, so a hang in any later step can still be ended by killing that process.
        /// Only COMException is logged and rewrapped; other exceptions pass through unchanged.
        /// Shutdown runs in finally on this same thread, which created the COM objects.
        /// </summary>
        private void DoActionOnCurrentThread(Action<InsERT.Subiekt> action, string name, Action<int> onSubiektStarted)
        {
            var gt = (GTClass?)null;
            var subiektApp = (InsERT.Subiekt?)null;

            try
            {
                gt = this.CreateGt();
                subiektApp = StartSubiekt(gt);

                var processId = subiektApp.IdentyfikatorProcesu;
                onSubiektStarted(processId);

                HideWindow(subiektApp);
                this._loggerService
                    .CreateEvent(FormattableStringFactory.Create($"Application instance created"))
                    .AddProperty("ProcessId", processId)
                    .LogInfo();

                ExecuteAction(subiektApp, action, name);
            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                this._loggerService
                    .CreateEvent(FormattableStringFactory.Create($"Action failed"))
                    .AddProperty("ActionName", name)
                    .AddException(comException)
                    .LogError();

                throw new EasyStorageExternalSystemException(comException.Message);
            }
            finally
            {
                Shutdown(subiektApp, gt);
            }
        }

        /// <summary>
        /// Server and database come from the SQL connection string. Integrated security selects
        /// Windows authentication; otherwise mixed authentication is used, with the connection
        /// string's SQL user and password copied over. Operator and its password are the ERP login,
        /// separate from the SQL credentials.
        /// </summary>
        private GTClass CreateGt()
        {
            var connectionStringBuilder = new SqlConnectionStringBuilder(this._sqlConnectionString);
            var gt = new GTClass
            {
                Produkt = ProduktEnum.gtaProduktSubiekt,
                Serwer = connectionStringBuilder.DataSource,
                Baza = connectionStringBuilder.InitialCatalog,
                Autentykacja = connectionStringBuilder.IntegratedSecurity ? AutentykacjaEnum.gtaAutentykacjaWindows : AutentykacjaEnum.gtaAutentykacjaMieszana,
                Operator = this._subiektLogin,
                OperatorHaslo = this._subiektPassword
            };

            if (!connectionStringBuilder.IntegratedSecurity)
            {
                gt.Uzytkownik = connectionStringBuilder.UserID;
                gt.UzytkownikHaslo = connectionStringBuilder.Password;
            }

            return gt;
        }

        private void AcquireMutex()
        {
            this._loggerService
                .CreateEvent(FormattableStringFactory.Create($"Mutex - acquiring"))
                .LogInfo();

            try
            {
                // WaitOne returns false when SferaMutexWaitTimeout, 390 seconds, runs out; that is
                // long enough for one holder to reach its action timeout and finish the kill wait.
                if (!ConcurrencyMutex.WaitOne(Consts.SferaMutexWaitTimeout))
                {
                    throw new EasyStorageExternalSystemException($"Timed out after {Consts.SferaMutexWaitTimeout.TotalSeconds} seconds waiting for another Subiekt operation to finish.");
                }
            }
            catch (AbandonedMutexException ex)
            {
                // Abandoned mutex means the previous owner's thread didn't release it (e.g. killed or terminated process).
                // The calling thread now owns the mutex - proceed instead of failing the request.
                this._loggerService
                    .CreateEvent(FormattableStringFactory.Create($"Mutex - acquired abandoned mutex"))
                    .AddException(ex)
                    .LogWarning();
            }

            this._loggerService
                .CreateEvent(FormattableStringFactory.Create($"Mutex - acquired"))
                .LogInfo();
        }

        /// <summary>
        /// A null result raises a plain Exception, which DoActionOnCurrentThread does not rewrap,
        /// since it catches only COMException.
        /// </summary>
        private static InsERT.Subiekt StartSubiekt(GTClass gt)
        {
            var subiektApp = (InsERT.Subiekt)gt.Uruchom(0, 22);

            if (subiektApp == null)
            {
                throw new Exception("Can't create SubiektApp");
            }

            return subiektApp;
        }

        /// <summary>
        /// The window wrapper is released in finally, so it is let go even when setting Widoczne
        /// throws.
        /// </summary>
        private static void HideWindow(InsERT.Subiekt subiektApp)
        {
            var subiektWindow = (Okno?)null;
            try
            {
                subiektWindow = subiektApp.Okno;
                subiektWindow.Widoczne = false;
            }
            finally
            {
                subiektWindow.ReleaseComObject();
            }
        }

        /// <summary>
        /// The finish entry with elapsed seconds is written only when the action returns normally;
        /// an exception from the action leaves before that entry, after the stopwatch stops.
        /// </summary>
        private void ExecuteAction(InsERT.Subiekt subiektApp, Action<InsERT.Subiekt> action, string name)
        {
            this._loggerService
                .CreateEvent(FormattableStringFactory.Create($"Action starting"))
                .AddProperty("ActionName", name)
                .LogInfo();

            var stopwatch = System.Diagnostics.Stopwatch.StartNew();

            try
            {
                action(subiektApp);
            }
            finally
            {
                stopwatch.Stop();
            }

            this._loggerService
                .CreateEvent(FormattableStringFactory.Create($"Action finished"))
                .AddProperty("ActionName", name)
                .AddProperty("ElapsedSeconds", stopwatch.Elapsed.TotalSeconds)
                .LogInfo();
        }

        /// <summary>
        /// Three separate try blocks mean a failure to close the application still leaves both COM
        /// wrappers released. Each block catches its own exception, so cleanup does not replace an
        /// exception from the action. Zakoncz is called first, then the application wrapper is
        /// released, then the GT wrapper.
        /// </summary>
        private void Shutdown(InsERT.Subiekt? subiektApp, GTClass? gt)
        {
            try
            {
                if (subiektApp != null && !subiektApp.Zakoncz())
                {
                    this._loggerService
                        .CreateEvent(FormattableStringFactory.Create($"Did not close - Zakoncz returned false."))
                        .LogError();
                }
            }
            catch (Exception exception)
            {
                this._loggerService
                    .CreateEvent(FormattableStringFactory.Create($"Error closing Subiekt."))
                    .AddException(exception)
                    .LogError();
            }

            try
            {
                subiektApp.FinalReleaseComObject();
            }
            catch (Exception exception)
            {
                this._loggerService
                    .CreateEvent(FormattableStringFactory.Create($"Error releasing Subiekt COM."))
                    .AddException(exception)
                    .LogError();
            }

            try
            {
                gt.FinalReleaseComObject();
            }
            catch (Exception exception)
            {
                this._loggerService
                    .CreateEvent(FormattableStringFactory.Create($"Error releasing GT COM."))
                    .AddException(exception)
                    .LogError();
            }
        }

        /// <summary>
        /// Any exception here is logged and swallowed, so DoAction's finally does not replace the
        /// action's own outcome.
        /// </summary>
        private void ReleaseMutex()
        {
            this._loggerService
                .CreateEvent(FormattableStringFactory.Create($"Mutex - releasing"))
                .LogInfo();

            try
            {
                ConcurrencyMutex.ReleaseMutex();
                this._loggerService
                    .CreateEvent(FormattableStringFactory.Create($"Mutex - released"))
                    .LogInfo();
            }
            catch (Exception exception)
            {
                this._loggerService
                    .CreateEvent(FormattableStringFactory.Create($"Error releasing mutex."))
                    .AddException(exception)
                    .LogError();
            }
        }
    }
}
