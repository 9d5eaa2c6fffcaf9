/*
 * Gives the automatic action configurations that are tied to an event.
 */
namespace EasyStorage.Common.Modules.Configuration.AutomaticAction;

public interface IAutomaticActionConfigurationProvider<in TEventType> where TEventType : Enum
{
    Task<IEnumerable<AutomaticActionWithConfigurationsJson>> GetConfiguration(TEventType eventType, CancellationToken cancellationToken);
}
