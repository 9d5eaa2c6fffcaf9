/*
 * Builds a new NavireoSferaApplication on each GetInstance call, passing the shared logger,
 * connection string and credentials. Each instance queries the user id when constructed, and all
 * instances share the static mutex.
 */
using EasyStorage.Common.Infrastructure.Logger;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.NavireoSfera
{
    public class NavireoSferaApplicationServiceFactory
    {
        private readonly ILoggerService<NavireoSferaApplication> _loggerService;

        public NavireoSferaApplicationServiceFactory(ILoggerService<NavireoSferaApplication> loggerService)
        {
            _loggerService = loggerService;
        }

        public NavireoSferaApplication GetInstance(
            string sqlConnectionString,
            string navireoLogin,
            string? navireoPassword)
        {
            return new NavireoSferaApplication(_loggerService, sqlConnectionString, navireoLogin, navireoPassword);
        }
    }
}
