/*
 * Registry of the known applications as static singletons, each pairing an ApplicationType with a
 * dotted name. Desktop worker entries also carry an integration type equal to the last segment of
 * their name. AllApplications gathers them for enumeration, so adding an application means adding
 * both a property and a list entry.
 */
using System.Collections.Generic;

namespace EasyStorage.Common.Infrastructure.Application;

/// <summary>
/// Let's write value in this class on just one place.
/// When we add new application type - add here new properties with value.
/// </summary>
public static class Applications
{
    /// <summary>
    /// As a getter, it builds a new list on every read, so callers may change the list freely while
    /// the items stay shared. It also runs after the properties below are initialised, whereas a
    /// static field initialiser placed here would capture nulls. Capacity 8 equals the entry count.
    /// </summary>
    public static List<Application> AllApplications => new List<Application>(8)
    {
        MobileAndroid,
        IntegrationDesktopDriver,
        IntegrationDesktopWorkerNexo,
        IntegrationDesktopWorkerNavireo,
        IntegrationDesktopWorkerOptima,
        IntegrationDesktopWorkerPcMarket,
        IntegrationDesktopWorkerSubiekt,
        IntegrationDesktopWorkerXl
    };
    
    public static Application MobileAndroid { get; } = new Application(ApplicationType.MobileAndroid, "mobile.android");
    public static Application IntegrationDesktopDriver { get;  } = new Application(ApplicationType.IntegrationDesktopDriver, "integration.desktop.driver");
    public static ApplicationIntegraionDesktopWorker IntegrationDesktopWorkerNexo { get; } = new ApplicationIntegraionDesktopWorker(ApplicationType.IntegrationDesktopWorkerNexo, "integration.desktop.worker.nexo", "nexo");
    public static ApplicationIntegraionDesktopWorker IntegrationDesktopWorkerNavireo { get; } = new ApplicationIntegraionDesktopWorker(ApplicationType.IntegrationDesktopWorkerNavireo, "integration.desktop.worker.navireo", "navireo");
    public static ApplicationIntegraionDesktopWorker IntegrationDesktopWorkerOptima { get; } = new ApplicationIntegraionDesktopWorker(ApplicationType.IntegrationDesktopWorkerOptima, "integration.desktop.worker.optima", "optima");
    public static ApplicationIntegraionDesktopWorker IntegrationDesktopWorkerPcMarket { get; } = new ApplicationIntegraionDesktopWorker(ApplicationType.IntegrationDesktopWorkerPcMarket, "integration.desktop.worker.pcmarket", "pcmarket");
    public static ApplicationIntegraionDesktopWorker IntegrationDesktopWorkerSubiekt { get; } = new ApplicationIntegraionDesktopWorker(ApplicationType.IntegrationDesktopWorkerSubiekt, "integration.desktop.worker.subiekt", "subiekt");
    public static ApplicationIntegraionDesktopWorker IntegrationDesktopWorkerXl { get;  } = new ApplicationIntegraionDesktopWorker(ApplicationType.IntegrationDesktopWorkerXl, "integration.desktop.worker.xl", "xl");
}
