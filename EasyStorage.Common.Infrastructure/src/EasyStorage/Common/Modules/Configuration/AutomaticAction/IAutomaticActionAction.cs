/*
 * Performs an automatic action for an input; the configuration JSON is read as ConfigurationType.
 */
namespace EasyStorage.Common.Modules.Configuration.AutomaticAction;

public interface IAutomaticActionAction
{
    Type ConfigurationType { get; }
}

public interface IAutomaticActionActionWithParameter<in TInputParams> : IAutomaticActionAction
{
}

public interface IAutomaticActionAction<in TConfiguration, in TInputParams> : IAutomaticActionActionWithParameter<TInputParams>
{
    Task Perform(TConfiguration configuration, TInputParams input);
}
