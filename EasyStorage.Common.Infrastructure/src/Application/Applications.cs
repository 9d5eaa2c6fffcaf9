/*
 * Defines the fixed set of known client applications as static singletons, each pairing an
 * ApplicationType with a dotted name, and exposes them together through AllApplications. The
 * desktop worker entries also carry a short integration type.
 */
namespace EasyStorage.Common.Infrastructure.Application;

public static class Applications
{
    /// <summary>
    /// Builds a fresh list on every read, so callers can change the list without affecting each
    /// other, but the Application objects inside are the same shared instances every time.
    /// </summary>
    public static List<Application> AllApplications => new List<Application>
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
    
    public static Application MobileAndroid { get; } = new (ApplicationType.MobileAndroid, "mobile.android");


    public static Application IntegrationDesktopDriver { get; } =
        new(ApplicationType.IntegrationDesktopDriver, "integration.desktop.driver");

    /// <summary>
    /// Typed as the subclass so IntegrationType is reachable without a cast; inside AllApplications
    /// the same instance is held as a plain Application.
    /// </summary>
    public static ApplicationIntegraionDesktopWorker IntegrationDesktopWorkerNexo { get; } = 
        new (ApplicationType.IntegrationDesktopWorkerNexo, "integration.desktop.worker.nexo", "nexo");
    public static ApplicationIntegraionDesktopWorker IntegrationDesktopWorkerNavireo { get; } = 
        new (ApplicationType.IntegrationDesktopWorkerNavireo, "integration.desktop.worker.navireo", "navireo");

    public static ApplicationIntegraionDesktopWorker IntegrationDesktopWorkerOptima { get; } =
        new(ApplicationType.IntegrationDesktopWorkerOptima, "integration.desktop.worker.optima", "optima");

    public static ApplicationIntegraionDesktopWorker IntegrationDesktopWorkerPcMarket { get; } = 
        new (ApplicationType.IntegrationDesktopWorkerPcMarket, "integration.desktop.worker.pcmarket", "pcmarket");

    public static ApplicationIntegraionDesktopWorker IntegrationDesktopWorkerSubiekt { get; } =
        new(ApplicationType.IntegrationDesktopWorkerSubiekt, "integration.desktop.worker.subiekt", "subiekt");
    public static ApplicationIntegraionDesktopWorker IntegrationDesktopWorkerXl { get; } =
        new(ApplicationType.IntegrationDesktopWorkerXl, "integration.desktop.worker.xl", "xl");
}

/// <summary>
/// Values are set explicitly and do not follow the order of AllApplications: Nexo is 7 although it
/// is listed first among the workers, so a new member needs a new, unused number.
/// </summary>
public enum ApplicationType
{
    MobileAndroid = 0,
    IntegrationDesktopDriver = 1,
    IntegrationDesktopWorkerNavireo = 2,
    IntegrationDesktopWorkerOptima = 3,
    IntegrationDesktopWorkerPcMarket = 4,
    IntegrationDesktopWorkerSubiekt = 5,
    IntegrationDesktopWorkerXl = 6,
    IntegrationDesktopWorkerNexo = 7,
}
