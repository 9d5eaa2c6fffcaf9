/*
 * Builds a new SubiektSferaApplication on each GetInstance call from a SQL connection string and
 * Subiekt credentials. Every instance gets the one logger injected into the factory. Nothing is
 * cached, so each call returns a separate object.
 */
using EasyStorage.Common.Infrastructure.Logger;
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.SubiektSfera;

public class SubiektSferaApplicationServiceFactory
{
	private readonly ILoggerService<SubiektSferaApplication> _loggerService;

	public SubiektSferaApplicationServiceFactory(ILoggerService<SubiektSferaApplication> loggerService)
	{
		_loggerService = loggerService;
	}

	public SubiektSferaApplication GetInstance(string sqlConnectionString, string subiektLogin, string subiektPassword)
	{
		return new SubiektSferaApplication(_loggerService, sqlConnectionString, subiektLogin, subiektPassword);
	}
}
