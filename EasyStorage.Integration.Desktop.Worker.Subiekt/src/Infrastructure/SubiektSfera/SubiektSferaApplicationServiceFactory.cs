/*
 * Builds SubiektSferaApplication objects that share one injected logger, each bound to its own
 * connection string and ERP operator credentials.
 */
using EasyStorage.Common.Infrastructure.Logger;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.SubiektSfera
{
    public class SubiektSferaApplicationServiceFactory
    {
        private readonly ILoggerService<SubiektSferaApplication> _loggerService;

        public SubiektSferaApplicationServiceFactory(ILoggerService<SubiektSferaApplication> loggerService)
        {
            _loggerService = loggerService;
        }

        /// <summary>
        /// Returns a new object on every call; nothing is cached between calls.
        /// </summary>
        public SubiektSferaApplication GetInstance(string sqlConnectionString, string subiektLogin, string subiektPassword)
        {
            return new SubiektSferaApplication(_loggerService, sqlConnectionString, subiektLogin, subiektPassword);
        }
    }
}
