/*
 * Wraps the InsERT GT COM object for a Subiekt database. The constructor derives the server,
 * database and authentication from a SQL connection string. DoAction starts a hidden Subiekt
 * instance, passes it to a callback and ends it in finally. A machine-wide named mutex serializes
 * DoAction calls across processes, and each call gets its own instance.
 */
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Integration.Desktop.Worker.Common.Infrastructure;
using Microsoft.Data.SqlClient;
using System.Runtime.InteropServices;
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.SubiektSfera;

public class SubiektSferaApplication
{
	/// <summary>
	/// The Global\ prefix makes the named mutex shared across all sessions on the machine.
	/// </summary>
	private static readonly Mutex ConcurrencyMutex;
	private readonly InsERT.GTClass _gt;
	private readonly ILoggerService<SubiektSferaApplication> _loggerService;
	private InsERT.Subiekt _subiektApp;

	static SubiektSferaApplication()
	{
		ConcurrencyMutex = new Mutex(false, @"Global\EasyStorage.SubiektSferaMutex");
	}

	public SubiektSferaApplication(ILoggerService<SubiektSferaApplication> loggerService, string sqlConnectionString, string subiektLogin, string subiektPassword)
	{
		_loggerService = loggerService;
		var connectionStringBuilder = new SqlConnectionStringBuilder(sqlConnectionString);
		_gt = new InsERT.GTClass
		{
			Produkt = InsERT.ProduktEnum.gtaProduktSubiekt,
			Serwer = connectionStringBuilder.DataSource,
			Baza = connectionStringBuilder.InitialCatalog,
			Autentykacja = connectionStringBuilder.IntegratedSecurity
				? InsERT.AutentykacjaEnum.gtaAutentykacjaWindows
				: InsERT.AutentykacjaEnum.gtaAutentykacjaMieszana,
			Operator = subiektLogin,
			OperatorHaslo = subiektPassword
		};

		// With SQL authentication, the user and password from the connection string are passed on.
		// With integrated security they stay unset.
		if (!connectionStringBuilder.IntegratedSecurity)
		{
			_gt.Uzytkownik = connectionStringBuilder.UserID;
			_gt.UzytkownikHaslo = connectionStringBuilder.Password;
		}

		_loggerService
			.CreateEvent($"Subiekt sfera application instance created")
			.LogInfo();
	}

	public void DoAction(Action<InsERT.Subiekt> action)
	{
		try
		{
			_loggerService
				.CreateEvent("Subiekt sfera mutex - acquiring")
				.LogInfo();

			// Waits with no timeout. DoAction is synchronous, so the release in finally runs on
			// the same thread, which Mutex requires.
			ConcurrencyMutex.WaitOne();

			_loggerService
				.CreateEvent("Subiekt sfera mutex - acquired")
				.LogInfo();

			// Cleared first so that if Uruchom throws, finally skips Zakoncz rather than ending an
			// instance left from an earlier call.
			_subiektApp = null;
			_subiektApp = (InsERT.Subiekt)_gt.Uruchom(0, 22);

			if (_subiektApp == null)
			{
				throw new Exception("Can't create SubiektApp");
			}

			_subiektApp.Okno.Widoczne = false;

			_loggerService
				.CreateEvent($"Subiekt action starting")
				.LogInfo();

			action.Invoke(_subiektApp);

			_loggerService
				.CreateEvent($"Subiekt action finished")
				.LogInfo();
		}
		catch (COMException exception)
		{
			_loggerService
				.CreateEvent($"{exception.Message}")
				.AddException(exception)
				.LogInfo();

			// COM errors are logged at info level and rethrown carrying only their message.
			throw new EasyStorageExternalSystemException(exception.Message);
		}
		catch (Exception exception)
		{
			_loggerService
				.CreateEvent($"Subiekt error")
				.AddException(exception)
				.LogError();
			throw;
		}
		finally
		{
			_subiektApp?.Zakoncz();
			_subiektApp.ReleaseComObject();
			_loggerService
				.CreateEvent("Subiekt sfera mutex - releasing")
				.LogInfo();

			ConcurrencyMutex.ReleaseMutex();

			_loggerService
				.CreateEvent("Subiekt sfera mutex - released")
				.LogInfo();
		}
	}
}
