/*
 * Adds a read-only integration type string to Application; the desktop worker entries in
 * Applications set it to the last segment of their name.
 */
namespace EasyStorage.Common.Infrastructure.Application;

public class ApplicationIntegraionDesktopWorker : Application
{
    public ApplicationIntegraionDesktopWorker(ApplicationType type, string name, string integrationType) : base(type, name)
    {
        IntegrationType = integrationType;
    }
    public string IntegrationType { get; }
}
