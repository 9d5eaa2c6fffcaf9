/*
 * Defines read-only application descriptors: a type and name fixed at construction, plus a worker
 * variant that adds an IntegrationType string set the same way.
 */
using System;

namespace EasyStorage.Common.Infrastructure.Application;

public class Application
{
    public Application(ApplicationType type, string name)
    {
        this.Type = type;
        this.Name = name;
    }

    public ApplicationType Type { get; }
    
    public string Name { get; }
}

public class ApplicationIntegraionDesktopWorker : Application
{
    public ApplicationIntegraionDesktopWorker(ApplicationType type, string name, string integrationType) : base(type, name)
    {
        IntegrationType = integrationType;
    }
    
    public string IntegrationType { get; }
}
