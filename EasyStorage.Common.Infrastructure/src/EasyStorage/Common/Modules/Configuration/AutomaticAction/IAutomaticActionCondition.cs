/*
 * Checks whether an automatic action may run for an input; the configuration JSON is read as ConfigurationType.
 */
namespace EasyStorage.Common.Modules.Configuration.AutomaticAction;

public interface IAutomaticActionCondition
{
    Type ConfigurationType { get; }
}

public interface IAutomaticActionConditionWithParameter<in TInputParams> : IAutomaticActionCondition
{
}

public interface IAutomaticActionCondition<in TConfiguration, in TInputParams> : IAutomaticActionConditionWithParameter<TInputParams>
{
    Task<bool> Check(TConfiguration configuration, TInputParams input);
}
