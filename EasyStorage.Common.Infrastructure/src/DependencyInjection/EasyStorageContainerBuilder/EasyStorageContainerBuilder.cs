/*
 * Wraps an IServiceCollection in a fluent registration API: each Register method adds service
 * descriptors and returns the same builder, and Build turns the collected descriptors into a
 * provider wrapped in DependencyProviderService. Assembly registration filters types through
 * ITypeSelector implementations, which are combined with OR, and skips types rejected by
 * IsIgnoredForAutomaticRegistration. Its three name sets list types that are kept out of scanning.
 * Non-generic matches go through the assembly-scanning Scan extension, while open generic
 * definitions are added by AddGenericTypeAndInterfaces. Most concrete-type registrations also
 * expose every implemented interface by forwarding to the concrete registration, so scoped and
 * singleton lifetimes share one instance across those interfaces. Types registered as
 * instance-per-root-scope are also recorded in a static list shared by all builders in the
 * process.
 */
using System.Collections.Immutable;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using EasyStorage.Common.Infrastructure.Configuration;
using EasyStorage.Common.Infrastructure.DependencyInjection.EasyStorageContainerBuilder.TypeSelectors;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.Logger;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Serilog;

namespace EasyStorage.Common.Infrastructure.DependencyInjection.EasyStorageContainerBuilder;

public class EasyStorageContainerBuilder
{
    /// <summary>
    /// The collection every Register method writes into; when a caller supplies it, for example a
    /// host's services, the registrations land in that shared collection.
    /// </summary>
    private readonly IServiceCollection _serviceCollection;
    
    public EasyStorageContainerBuilder(IServiceCollection services)
    {
        _serviceCollection = services;
    }

    /// <summary>
    /// Starts from an empty collection, for use without a host.
    /// </summary>
    public EasyStorageContainerBuilder() : this(new ServiceCollection())
    {
        
    }

    /// <summary>
    /// Each call builds a new provider from the descriptors present at that moment, so two Build
    /// results do not share singletons, and registrations added later reach only later builds. Null
    /// options fall back to a default-constructed EasyStorageServiceProviderOptions.
    /// </summary>
    public DependencyProviderService Build(EasyStorageServiceProviderOptions? serviceProviderOptions = null) => new DependencyProviderService(
        _serviceCollection.BuildServiceProvider(
            options: serviceProviderOptions ?? new EasyStorageServiceProviderOptions()));

    public List<RegistrationModel> GetAllRegistrations()
    {
        // Yields one entry per descriptor in registration order, duplicates included. Interfaces
        // added by AddTypeAndInterfaces are factory registrations without an instance, so they are
        // reported with the interface itself as the implementation type.
        return _serviceCollection.Select(sd =>
        {
            return new RegistrationModel
            {
                ServiceType = sd.ServiceType,
                // If implementation type is null, we try to guess from instance or service type
                ImplementationType = sd.ImplementationType 
                                     ?? sd.ImplementationInstance?.GetType() 
                                     ?? sd.ServiceType
            };
        }).ToList();
    }
    
    /// <summary>
    /// Pair of service and implementation types produced by GetAllRegistrations, which sets both
    /// properties.
    /// </summary>
    public class RegistrationModel
    {
        public Type ServiceType { get; set; } = null!;
        public Type ImplementationType { get; set; } = null!;
    }

    // Rejestruje wszystkie serwisy (klasy kończące się na "Service" lub "Factory" - zmień selektor jeśli chcesz inne) z assembly,
    // w którym TAssemblyType jest zdefiniowany, rejestruje je tak, żeby były zarówno dostępne po interfejsie HomeController,
    // jak i bezpośrednio jako klasa, np. jako LocationImportModuleService oraz LocationImportService,
    // oraz ustawia je jako InstancePerDependency (czyli nowa instancja za każdym razem).
    public EasyStorageContainerBuilder RegisterServicesFromAssembly(Assembly assembly)
    {
        // Takes types whose simple name, with any generic arity suffix removed, ends with Service
        // or Factory. It registers each one as itself and as every interface it implements, with
        // transient lifetime.
        RegisterFromAssembly(assembly, 
            typeSelector: new TypeNameEndsWithSelector("Service"), 
            typeSelectors: new TypeNameEndsWithSelector("Factory"));
        return this;
    }

    /// <summary>
    /// The generic argument only identifies the assembly to scan; the constraint requires it to be
    /// a container configuration class.
    /// </summary>
    public EasyStorageContainerBuilder RegisterServicesFromAssembly<TAssemblyType>()
        where TAssemblyType : EasyStorageContainerConfigurationBase
    {
        RegisterServicesFromAssembly(typeof(TAssemblyType).Assembly);
        return this;
    }

    public EasyStorageContainerBuilder RegisterFromAssembly<TAssemblyType>(
        ITypeSelector typeSelector, 
        params ITypeSelector[] typeSelectors) 
        where TAssemblyType : EasyStorageContainerConfigurationBase
    {
        RegisterFromAssembly(typeof(TAssemblyType).Assembly, typeSelector, typeSelectors);
        return this;
    }

    public EasyStorageContainerBuilder RegisterServicesFromCurrentAssembly(object objectFromAssembly)
    {
        // Uses the runtime type's assembly, so an object of a derived class defined elsewhere
        // makes this scan that other assembly.
        RegisterServicesFromAssembly(objectFromAssembly.GetType().Assembly);
        return this;
    }

    public EasyStorageContainerBuilder RegisterFromCurrentAssembly(
        object objectFromAssembly,
        ITypeSelector typeSelector, 
        params ITypeSelector[] typeSelectors)
    {
        RegisterFromAssembly(objectFromAssembly.GetType().Assembly, typeSelector, typeSelectors);
        return this;
    }

    public EasyStorageContainerBuilder RegisterFromCurrentAssembly(
        object objectFromAssembly,
        Type typeToRegisterAs, 
        ITypeSelector typeSelector, 
        params ITypeSelector[] typeSelectors)
    {
        RegisterFromAssembly(objectFromAssembly.GetType().Assembly, typeToRegisterAs, typeSelector, typeSelectors);
        return this;
    }
    
    private void RegisterFromAssembly(Assembly assembly, 
        ITypeSelector typeSelector, 
        params ITypeSelector[] typeSelectors)
    {
        // A type is taken when any selector matches, so the order of the selectors does not
        // matter.
        var allSelectors = typeSelectors.Append(typeSelector).ToArray();

        // Scan non-generic types
        _serviceCollection.Scan(scan =>
        {
            // AsSelfWithInterfaces registers each class as itself and forwards its interfaces to
            // that self registration.
            scan.FromAssemblies(assembly)
                .AddClasses(c =>
                {
                    // Open generic definitions are excluded here and handled separately below; the
                    // ignore check runs before any selector.
                    c.Where(t =>
                        !t.IsGenericTypeDefinition &&
                        !IsIgnoredForAutomaticRegistration(t) &&
                        allSelectors.Any(ts => ts.IsMatchingType(t))
                    );
                })
                .AsSelfWithInterfaces()
                .WithTransientLifetime(); // Corresponds to InstancePerDependency
        });

        // Manually handle generic types (open generics cannot be scanned easily)
        var genericTypes = assembly.GetTypes()
            .Where(t =>
                t.IsGenericTypeDefinition &&
                !IsIgnoredForAutomaticRegistration(t) &&
                allSelectors.Any(ts => ts.IsMatchingType(t)));

        // GetTypes loads every type in the assembly and throws ReflectionTypeLoadException if any
        // of them fails to load; the query above runs lazily when this loop starts.
        foreach (var genericType in genericTypes)
        {
            // Generic definitions get the same transient lifetime as the scanned non-generic
            // types.
            AddGenericTypeAndInterfaces(genericType, Microsoft.Extensions.DependencyInjection.ServiceLifetime.Transient);
        }
    }

    private void RegisterFromAssembly(Assembly assembly, Type typeToRegisterAs,
        ITypeSelector typeSelector, 
        params ITypeSelector[] typeSelectors)
    {
        var allSelectors = typeSelectors.Append(typeSelector).ToArray();

        _serviceCollection.Scan(scan =>
        {
            // Unlike the other overload, the classes are neither registered as themselves nor
            // under their interfaces: only typeToRegisterAs resolves them, and GetServices on it
            // returns one instance of each. Open generic definitions are not registered by this
            // overload.
            scan.FromAssemblies(assembly)
                .AddClasses(c =>
                {
                    c.Where(t =>
                        !t.IsGenericTypeDefinition &&
                        !IsIgnoredForAutomaticRegistration(t) &&
                        allSelectors.Any(ts => ts.IsMatchingType(t))
                    );
                })
                .As(typeToRegisterAs) // Registers implementation as 'typeToRegisterAs'
                .WithTransientLifetime();
        });
    }

    // W tym przypadku w pliku appsettings.json będzie po prostu sekcja
    // o nazwie tej samej co nazwa klasy np. LocationsWithInventoryImportModuleSettings,
    // którą Microsoft.Extensions.Configuration potrafi zmapować na klasę
    // LocationsWithInventoryImportModuleSettings. 
    // Wtedy ona jest automatycznie dostępna jako serwis do wstrzyknięcia
    // przez HomeController, czyli po prostu mogę użyć w konstruktorze 
    // klasy HomeController parametru
    // WarehousePrzyjecieManualnePrzyjeciaImportModuleSettings homeControllerSettings,
    // i automatycznie się wstrzykną settings.
    public EasyStorageContainerBuilder RegisterOptions<T>(IConfigurationRoot configurationManager, string sectionName) 
        where T : class
    {
        // Binds the named section to T through the options system, so consumers receive it as
        // IOptions<T> and the related options interfaces. A missing section binds nothing and
        // leaves T's default property values.
        _serviceCollection.Configure<T>(configurationManager.GetSection(sectionName));
        return this;
    }

    public EasyStorageContainerBuilder RegisterOptions<T>(IConfigurationSection section)
        where T : class
    {
        // Same binding for a section the caller has already selected, for example a nested one.
        _serviceCollection.Configure<T>(section);
        return this;
    }

    public EasyStorageContainerBuilder RegisterHostedService<T>()
        where T : class, IHostedService
    {
        // Added as a singleton IHostedService that the host starts, so it only runs when this
        // collection backs a host.
        _serviceCollection.AddHostedService<T>();
        return this;
    }

    public EasyStorageContainerBuilder RegisterSingleton<T>(T instance)
        where T : class
    {
        // Uses the runtime type rather than T, so an instance passed as a base class or interface
        // can still be resolved by its concrete class.
        var actualType = instance.GetType();

        // Register instance under its actual type (e.g. AdminHangfireStorageService)
        _serviceCollection.AddSingleton(actualType, instance);

        // Register under all implemented interfaces
        var interfaces = actualType.GetInterfaces();
        foreach (var iface in interfaces)
        {
            // Every interface, including framework ones such as IDisposable, maps to this same
            // object. The container did not create the instance, so it does not dispose it, and
            // the caller keeps ownership.
            _serviceCollection.AddSingleton(iface, instance);
        }

        // Also register under T if T is not the same as the actual type
        // (e.g. T is an interface, or a base class)
        if (typeof(T) != actualType)
        {
            // Example: with T = IFoo and an instance of Foo : IFoo, the loop adds Foo and IFoo,
            // and this line adds IFoo again. A single resolution takes the last descriptor, which
            // is the same object.
            _serviceCollection.AddSingleton(typeof(T), instance);
        }

        return this;
    }

    public EasyStorageContainerBuilder RegisterTransientCustom<TDependency1, TComponent, TAsType>(
        Func<TDependency1, TComponent> @delegate)
    {
        // The factory runs on every resolution of TAsType. TDependency1 is resolved from the
        // requesting provider, and a missing registration throws. At registration, the result is
        // not checked to be assignable to TAsType.
        _serviceCollection.AddTransient(typeof(TAsType), sp => 
        {
             var dep1 = (TDependency1)sp.GetRequiredService(typeof(TDependency1));
             var component = @delegate(dep1);

             return component!;
        });
        return this;
    }

    public EasyStorageContainerBuilder RegisterSingletonCustom<T>(Func<IServiceProvider, T> customRegistration) where T : class
    {
        // Register Implementation Core
        _serviceCollection.AddSingleton(typeof(T), sp => 
            {
                // Runs lazily on the first resolution of T or of any of its interfaces; the
                // provider then caches the result for its own lifetime.
                var component = customRegistration(sp);
                
                return component;
            });
            
        // Register Interfaces forwarding to Implementation
        foreach (var iface in typeof(T).GetInterfaces())
        {
            // Forwarding keeps a single instance: resolving any interface returns the object
            // already cached under T.
            _serviceCollection.AddSingleton(iface, sp => sp.GetRequiredService<T>());
        }
        return this;
    }

    public EasyStorageContainerBuilder RegisterSingleton<T>()
        where T : class
    {
        // The container builds T through its constructor, and the interfaces forward to it, so T
        // and all its interfaces share one singleton.
        AddTypeAndInterfaces(typeof(T), Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton);
        return this;
    }

    public EasyStorageContainerBuilder RegisterExposedFromModule<T>(T module)
        where T : EasyStorageContainerConfigurationBase, new()
    {
        // The module adds its own registrations to this builder, which lets modules pull in
        // further modules.
        module.RegisterComponents(this);
        return this;
    }
    
    /// <summary>
    /// Full type names that scanning must skip, compared ordinally; nested types appear with the
    /// plus-separated name. A listed type is not auto-registered, so it resolves only if it is
    /// registered by some other means.
    /// </summary>
    private readonly static HashSet<string> TypesThatShouldntBeRegisteredAutomatically = new(StringComparer.Ordinal)
    {
        "EasyStorage.Integration.Cloud.Iai.Modules.Configuration.SystemConfiguration.SystemConfigurationService",
        "EasyStorage.Integration.Cloud.Iai.Modules.Dispatch.CarrierImport.Services.CarrierImportService",
        "EasyStorage.Integration.Cloud.Iai.Modules.Dispatch.ParcelImport.Services.ParcelsImportService",
        "EasyStorage.Integration.Cloud.Iai.Modules.Document.AcceptMM.Services.AcceptMmStockDocumentService",
        "EasyStorage.Integration.Cloud.Iai.Modules.Document.AddProducts.Services.WarehouseDocumentAddProductsService",
        "EasyStorage.Integration.Cloud.Iai.Modules.Document.Close.Services.WarehouseDocumentCloseService",
        "EasyStorage.Integration.Cloud.Iai.Modules.Document.Create.Services.WarehouseDocumentCreateService",
        "EasyStorage.Integration.Cloud.Iai.Modules.Document.CreateExpenseIncome.Services.WarehouseDocumentCreateExpenseIncomeDocumentService",
        "EasyStorage.Integration.Cloud.Iai.Modules.Document.CreateMM.Services.WarehouseDocumentCreateMmService",
        "EasyStorage.Integration.Cloud.Iai.Modules.Document.GetDocumentNumber.Services.GetStockDocumentNumberService",
        "EasyStorage.Integration.Cloud.Iai.Modules.Document.StockDocument.ProductsFromDocumentImportService",
        "EasyStorage.Integration.Cloud.Iai.Modules.Document.StockDocument.StockDocumentImportService",
        "EasyStorage.Integration.Cloud.Iai.Modules.Purchase.PurchaseImport.Services.PurchaseImportMmService",
        "EasyStorage.Integration.Cloud.Iai.Modules.Purchase.PurchaseImport.Services.PurchaseImportService",
        "EasyStorage.Integration.Cloud.Iai.Modules.Sale.SaleImport.Services.SaleImportMmService",
        "EasyStorage.Integration.Cloud.Iai.Modules.Sale.SaleImport.Services.SaleImportService",
        "EasyStorage.Integration.Cloud.Iai.Modules.Sale.SaleNote.Services.SaleNoteService",
        "EasyStorage.Integration.Cloud.Iai.Modules.Sale.SaleUpdate.Services.SaleUpdateService",
        "EasyStorage.Integration.Cloud.Iai.Modules.Stock.Product.ProductImport.Services.ProductImportService",
        "EasyStorage.Integration.Cloud.Iai.Modules.Stock.ProductPrice.Services.ProductPriceService",
        "EasyStorage.Integration.Cloud.Iai.Modules.Stock.ProductStock.Services.ProductStockService",
        "EasyStorage.Integration.Cloud.Iai.Modules.Warehouse.LocationImport.Services.LocationsWithInventoryImportService",
        "EasyStorage.Web.Client.Modules.Configuration.IntegrationExternal.Apilo.Services.ApiloIntegrationService",
        "EasyStorage.Web.Client.Modules.Configuration.IntegrationExternal.Apilo.Services.ApiloTokenService",
        "EasyStorage.Web.Client.Modules.Configuration.IntegrationExternal.BaseLinker.Services.BaseLinkerIntegrationService",
        "EasyStorage.Web.Client.Modules.Configuration.IntegrationExternal.Iai.Services.IaiIntegrationService",
        "EasyStorage.Web.Client.Modules.Configuration.IntegrationExternal.Linker.Services.LinkerIntegrationService",
        "EasyStorage.Web.Client.Modules.Configuration.IntegrationExternal.Navireo.Services.NavireoIntegrationService",
        "EasyStorage.Web.Client.Modules.Configuration.IntegrationExternal.Nexo.Services.NexoIntegrationService",
        "EasyStorage.Web.Client.Modules.Configuration.IntegrationExternal.Optima.Services.OptimaIntegrationService",
        "EasyStorage.Web.Client.Modules.Configuration.IntegrationExternal.PcMarket.Services.PcMarketIntegrationService",
        "EasyStorage.Web.Client.Modules.Configuration.IntegrationExternal.SellRocket.Services.SellRocketIntegrationService",
        "EasyStorage.Web.Client.Modules.Configuration.IntegrationExternal.Selly.Services.SellyIntegrationService",
        "EasyStorage.Web.Client.Modules.Configuration.IntegrationExternal.Subiekt.Services.SubiektIntegrationService",
        "EasyStorage.Web.Client.Modules.Configuration.IntegrationExternal.XL.Services.XLIntegrationService",
        "EasyStorage.Web.Client.Modules.Configuration.Integration.Services.DocumentImport.Shared.Services.DocumentImportProductService",
        "EasyStorage.Web.Client.Modules.OperatorTask.OperatorTask.Services.Pick.PickAllocation.OperatorTaskPickServicePickAllocatingService",
        "EasyStorage.Web.Client.Modules.OperatorTask.OperatorTask.Services.Pick.PickAllocation.OperatorTaskPickServiceStorageWithProductForAllocationService",
        "EasyStorage.Web.Client.Modules.OperatorTask.OperatorTask.Services.Pick.PickAllocation.PickAlgorithms.PickAlgorithmCompactService",
        "EasyStorage.Web.Client.Modules.OperatorTask.OperatorTask.Services.Pick.PickAllocation.PickAlgorithms.PickAlgorithmQuickService",
        "EasyStorage.Web.Client.Modules.OperatorTask.OperatorTask.Services.Replenish.ReplenishAlgorithms.ReplenishAlgorithmCompactService",
        "EasyStorage.Web.Client.Modules.OperatorTask.OperatorTask.Services.Replenish.ReplenishAlgorithms.ReplenishAlgorithmQuickService",
        "EasyStorage.Carrier.Dhl.Services.DhlCarrierService",
        "EasyStorage.Carrier.Dpd.Services.DpdCarrierService",
        "EasyStorage.Carrier.InPost.Services.InPostCarrierService",
        "EasyStorage.Integration.Cloud.Apilo.Infrastructure.Api.ApiClientServiceFactory+ApiClientService", // factories for apilo calls
        "EasyStorage.Integration.Cloud.Selly.Infrastructure.Api.ApiClientServiceFactory+ApiClientService", // factories for selly calls
        "EasyStorage.Common.Infrastructure.Templating.LiquidHtmlRendererService", // template renderer is singleton instance
        // other types
        "EasyStorage.Background.Worker.Broker.QueueProcessorService",
        "EasyStorage.Background.Worker.Broker.QueueProcessorScopedService",
        "EasyStorage.Common.Infrastructure.Cli.CliService",
        "EasyStorage.Common.Infrastructure.HttpClient.HttpClientService",
        "EasyStorage.Common.Infrastructure.WindowsService.WindowsServiceManagerService",
        "EasyStorage.Common.Infrastructure.HttpClient.HttpClientServiceFactory",
        "EasyStorage.Common.Infrastructure.Update.UpdateFileProvider.UriFileProviderService",
        "EasyStorage.Common.Infrastructure.Update.AppUpdateDownloadService",
        "EasyStorage.Common.Infrastructure.Configuration.ConfigurationBuilderService",
        "EasyStorage.Infrastructure.Deployment.Infrastructure.Startup.ApplicationConfiguration.ApplicationConfigurationService",
        "EasyStorage.Infrastructure.Deployment.Infrastructure.Startup.HostConfiguration.HostConfigurationService",
        "EasyStorage.Integration.Desktop.Driver.Infrastructure.WindowsService.InstanceNameService",
        "EasyStorage.Web.Client.Infrastructure.Startup.ApplicationConfiguration.ApplicationConfigurationService",
        "EasyStorage.Web.Client.Infrastructure.Startup.HostConfiguration.HostConfigurationService"
    };
    
    /// <summary>
    /// Second skip set, checked the same way, so scanning never adds a transient registration for
    /// these types.
    /// </summary>
    private readonly static HashSet<string> TypesRegisteredExplicitlyWithCustomLifetime = new(StringComparer.Ordinal)
    {
        "EasyStorage.Common.Infrastructure.Logger.SerilogLoggerConfigurationService",
        "EasyStorage.Common.Infrastructure.Transactions.TransactionScopeService",
        // this is base class for other services - if it will be registered as instance per dependency then transaction won't be created
        "EasyStorage.Web.Admin.Infrastructure.Hangfire.Storage.AdminHangfireStorageService",
        "EasyStorage.Web.Client.Infrastructure.AlertService.AlertService",
        "EasyStorage.Web.Client.Infrastructure.Hangfire.Services.HangfireBackgroundJobRetryInfoService",
        "EasyStorage.Web.Client.Infrastructure.Hangfire.Services.JobSchedulerService",
        "EasyStorage.Web.Client.Modules.Inventory.Inventory.Services.ProductInventoryChangeInMemoryStoreService",
        "EasyStorage.Web.Client.Modules.Sale.Sale.Services.SaleProductsAllocationOperationsService",
        "EasyStorage.Web.Common.Infrastructure.Authorization.CurrentUserService",
        "EasyStorage.Web.Common.Infrastructure.Multitenancy.Services.CurrentTenantService"
    };
    
    /// <summary>
    /// Third skip set with the same effect on scanning.
    /// </summary>
    private readonly static HashSet<string> HostSpecificTypesRegisteredExplicitly = new(StringComparer.Ordinal)
    {
        "EasyStorage.Web.Client.Infrastructure.Authentication.AccessTokenService",
        "EasyStorage.Web.Client.Infrastructure.Authorization.AdminSsoLoginCodeExchangeService",
        "EasyStorage.Web.Client.Infrastructure.Authorization.AdminSsoTokenLoginService",
        "EasyStorage.Web.Client.Infrastructure.Authorization.UserService"
    };

    private bool IsIgnoredForAutomaticRegistration(Type type)
    {
        // A type is skipped when its full name is in any of the three sets, when it is abstract
        // (which covers interfaces and static classes), or when it has no public constructor. For
        // example, a class whose only constructor is internal is skipped even if its name ends
        // with Service.
        return TypesThatShouldntBeRegisteredAutomatically.Contains(type.FullName ?? string.Empty)
               || HostSpecificTypesRegisteredExplicitly.Contains(type.FullName ?? string.Empty)
               || TypesRegisteredExplicitlyWithCustomLifetime.Contains(type.FullName ?? string.Empty)
               || type.IsAbstract || !type.GetConstructors().Any(c => c.IsPublic);
    }
    
    public EasyStorageContainerBuilder RegisterTransient<T>()
    {
        // No selector or ignore check applies here. Interfaces forward to the concrete
        // registration, and with transient lifetime each resolution still creates a new instance.
        AddTypeAndInterfaces(typeof(T), Microsoft.Extensions.DependencyInjection.ServiceLifetime.Transient);
        return this;
    }
    
    public EasyStorageContainerBuilder RegisterGenericTransient(Type type)
    {
        // Expects an open generic definition; AddGenericTypeAndInterfaces decides which of its
        // interfaces are registered.
        AddGenericTypeAndInterfaces(type, Microsoft.Extensions.DependencyInjection.ServiceLifetime.Transient);
        return this;
    }
    
    public EasyStorageContainerBuilder RegisterGenericTransient(Type serviceType, Type implementationType)
    {
        // Direct registration. For open generics, both types must be open definitions with
        // matching arity so the container can close them at resolution.
        _serviceCollection.AddTransient(serviceType, implementationType);
        return this;
    }
    
    public EasyStorageContainerBuilder RegisterGenericPerScope(Type type)
    {
        AddGenericTypeAndInterfaces(type, Microsoft.Extensions.DependencyInjection.ServiceLifetime.Scoped);
        return this;
    }
    
    public EasyStorageContainerBuilder RegisterGenericPerScope(Type serviceType, Type implementationType)
    {
        _serviceCollection.AddScoped(serviceType, implementationType);
        return this;
    }
    
    public EasyStorageContainerBuilder RegisterPerScopeCustom<T>(Func<IServiceProvider, T> customRegistration)
    {
        // The factory runs once per scope. The interface registrations below resolve T in that
        // same scope, so they share the scope's instance.
        _serviceCollection.AddScoped(typeof(T), sp => 
        {
            var component = customRegistration(sp);
             return component!;
        });
        
        foreach (var iface in typeof(T).GetInterfaces())
        {
             _serviceCollection.AddScoped(iface, sp => sp.GetRequiredService(typeof(T)));
        }
        
        return this;
    }
    
    public EasyStorageContainerBuilder RegisterPerScope<T>()
    {
        // Each scope gets one instance, which is shared with every interface the type implements.
        AddTypeAndInterfaces(typeof(T), Microsoft.Extensions.DependencyInjection.ServiceLifetime.Scoped);
        return this;
    }

    public EasyStorageContainerBuilder RegisterInstancePerRootScope<T>()
        where T: IInstancePerRootScope
    {
        // The list is static and shared by all builders; the atomic update adds the type only
        // once, even when several builders register it concurrently.
        ImmutableInterlocked.Update(ref _instancePerRootScopeTypes, types =>
            types.Contains(typeof(T)) ? types : types.Add(typeof(T)));
        AddTypeAndInterfaces(typeof(T), Microsoft.Extensions.DependencyInjection.ServiceLifetime.Scoped);
        
        return this;
    }
    
    /// <summary>
    /// The volatile read pairs with the atomic update, so callers see the latest published list.
    /// The immutable snapshot stays safe to enumerate while registrations continue.
    /// </summary>
    public static ImmutableList<Type> GetInstancePerRootScopeTypes()
        => Volatile.Read(ref _instancePerRootScopeTypes);
    
    private static ImmutableList<Type> _instancePerRootScopeTypes = ImmutableList<Type>.Empty;

    /// <summary>
    /// Constraint for RegisterInstancePerRootScope; nothing in this class calls SetInstanceData.
    /// </summary>
    public interface IInstancePerRootScope
    {
        void SetInstanceData(object instance);
    }

    /// <summary>
    /// Predicate used by assembly registration; a type is selected when any selector returns true
    /// for it.
    /// </summary>
    public interface ITypeSelector
    {
        bool IsMatchingType(Type type);
    }

    public EasyStorageContainerBuilder RegisterParameterizedFactoryArray<TParam, TService>()
    {
        // Scans only TService's own assembly, and only once, at registration. Interfaces are
        // dropped as abstract, and TService itself is included if it is a concrete class with a
        // public constructor.
        var implementationTypes = typeof(TService).Assembly
            .GetTypes()
            .Where(t => t is { IsAbstract: false, IsGenericTypeDefinition: false }
                        && typeof(TService).IsAssignableFrom(t)
                        && t.GetConstructors().Any(c => c.IsPublic)) // bierzemy klasy, czyli nie interface i nie open/closed generic, z publicznym konstruktorem (ewentualnie można też brać public i internal)
            .ToList();

        // The array is rebuilt on each resolution, with one delegate per implementation type in
        // scan order. For example, implementations A and B give a two-element array, and calling
        // the first delegate with p constructs a new A.
        _serviceCollection.AddTransient<Func<TParam, TService>[]>(sp =>
        {
            return implementationTypes.Select(implementationType =>
            {
                // delegat po polsku to closure czyli, domknięcie (funkcja anonimowa)
                return new Func<TParam, TService>(param =>
                {
                    // ActivatorUtilities passes param to the constructor parameter it fits and
                    // resolves the remaining parameters from sp, the provider that resolved the
                    // array. If an implementation has no constructor that accepts TParam, the call
                    // throws.
                    var inst = ActivatorUtilities.CreateInstance(sp, implementationType, [param]);
                    // The cast holds because the type was filtered as assignable to TService.
                    return (TService)inst;
                });
            }).ToArray();
        });

        return this;
    }
    
    private void AddTypeAndInterfaces(Type implType, Microsoft.Extensions.DependencyInjection.ServiceLifetime lifetime)
    {
        // Register concrete type
        _serviceCollection.Add(new ServiceDescriptor(implType, implType, lifetime));

        // Register all implemented interfaces
        foreach (var iface in implType.GetInterfaces())
        {
            // Because the interface registration is a factory, resolving it goes through the
            // concrete registration, so scoped and singleton lifetimes share one instance across
            // the type and its interfaces.
            _serviceCollection.Add(new ServiceDescriptor(
                iface,
                sp => sp.GetRequiredService(implType),
                lifetime));
        }
    }

    /// <summary>
    /// Registers an open generic definition as itself plus each generic interface whose arity
    /// equals its own. Example: Handler&lt;TCommand, TResult&gt;, which implements
    /// ICommandHandler&lt;TCommand, TResult&gt;, IValidator&lt;TCommand&gt; and IDisposable,
    /// registers only ICommandHandler&lt;,&gt;. IValidator&lt;&gt; has one type parameter and
    /// IDisposable is not generic.
    /// </summary>
    private void AddGenericTypeAndInterfaces(Type implType, Microsoft.Extensions.DependencyInjection.ServiceLifetime lifetime)
    {
        // Register concrete generic type definition (e.g. MyHandler<T> : IHandler<T>)
        _serviceCollection.Add(new ServiceDescriptor(
            implType, 
            implType, 
            lifetime));

        // Register all implemented interfaces (as generic type definitions)
        var implTypeGenericParamsCount = implType.GetGenericArguments().Length;
        
        foreach (var genericInterface in implType.GetInterfaces().Where(i => i.IsGenericType))
        {
            // The interfaces of an open definition are constructed over its own type parameters,
            // so they usually need GetGenericTypeDefinition to become open definitions the
            // container can close.
            var genericInterfaceTypeDefinition = genericInterface.IsGenericTypeDefinition 
                ? genericInterface 
                : genericInterface.GetGenericTypeDefinition();
            
            // we are interested only in those interface types 
            // which provide all type parameters, eg. ICommandHandler<TCommand, TResult> not ICommandHandler<TCommand>
            var genericInterfaceTypeGenericParamsCount = genericInterfaceTypeDefinition.GetGenericArguments().Length;
            // Only the number of type parameters is compared, not their order.
            if (genericInterfaceTypeGenericParamsCount  == implTypeGenericParamsCount )
            {
                  _serviceCollection.Add(new ServiceDescriptor(
                    genericInterfaceTypeDefinition, 
                    implType, 
                    lifetime));
            }
        }
    }
}
