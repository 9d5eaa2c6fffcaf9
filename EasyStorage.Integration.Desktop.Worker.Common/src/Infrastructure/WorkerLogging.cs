using EasyStorage.Common.Infrastructure.DependencyInjection.EasyStorageContainerBuilder;
using EasyStorage.Common.Infrastructure.Logger;
using Microsoft.Extensions.Logging;

namespace EasyStorage.Integration.Desktop.Worker.Common.Infrastructure;

public static class WorkerLogging
{
    /// <summary>
    /// ILoggerService&lt;T&gt; for a worker's services: the log goes to its standard error, which the driver's output takes in.
    /// </summary>
    public static void RegisterWorkerLogging(this EasyStorageContainerBuilder containerBuilder)
    {
        containerBuilder.RegisterSingleton<ILoggerFactory>(LoggerFactory.Create(logging => logging.AddConsole(console => console.LogToStandardErrorThreshold = LogLevel.Trace)));
        containerBuilder.RegisterGenericTransient(typeof(ILoggerService<>), typeof(LoggerServiceCommonImplementationService<>));
    }
}
