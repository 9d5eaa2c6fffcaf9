/*
 * Builds the common dependency container, which other tests reuse, and checks what assembly
 * scanning registers. BuildCommonContainer registers everything found in the assembly of
 * EasyStorageContainerConfiguration, then adds a leased object cache over an in-memory cache and
 * two transients of its own.
 */
using EasyStorage.Common.Infrastructure.BusinessErrors;
using EasyStorage.Common.Infrastructure.Cache;
using EasyStorage.Common.Infrastructure.DependencyInjection;
using EasyStorage.Common.Infrastructure.DependencyInjection.EasyStorageContainerBuilder;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Common.Infrastructure.Time;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;

namespace EasyStorage.Tests.Common;

public class ContainerBuilderTests
{
    /// <summary>
    /// The common services, joined as the driver joins them.
    /// </summary>
    public static DependencyProviderService BuildCommonContainer()
    {
        // Logging and options are added to the service collection first, so that loggers and
        // IOptions can be resolved from the built container.
        var builder = new EasyStorageContainerBuilder(new ServiceCollection().AddLogging().AddOptions());
        builder.RegisterServicesFromAssembly<EasyStorageContainerConfiguration>();
        builder.RegisterSingleton(new EasyStorageLeasedObjectCache(new EasyStorageMemoryCache(new MemoryCache(new MemoryCacheOptions()))));
        builder.RegisterTransient<EmptyBusinessErrorHandler>();
        builder.RegisterTransient<HttpClientServiceFactory>();

        return builder.Build();
    }

    [Fact]
    public void Services_and_factories_of_an_assembly_are_registered_by_their_names()
    {
        var container = BuildCommonContainer();

        Assert.IsType<TimeService>(container.Get<ITimeService>());
        Assert.NotNull(container.Get<HttpClientServiceFactory>());
        // The logger interface asked for with this class resolves to the common implementation
        // closed over the same type.
        Assert.IsType<LoggerServiceCommonImplementationService<ContainerBuilderTests>>(container.Get<ILoggerService<ContainerBuilderTests>>());
        // Get returns null instead of throwing for a type that has no registration, as
        // LogEventBuilder shows.
        Assert.Null(container.Get<LogEventBuilder>());
    }
}
