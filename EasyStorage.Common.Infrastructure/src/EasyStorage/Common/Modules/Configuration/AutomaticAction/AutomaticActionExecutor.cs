/*
 * Runs configured automatic actions for one input: for each configuration, all of its conditions
 * are checked in order, and only if every one passes are its actions performed in order. Condition
 * and action objects are reached by reflection: the executor looks for a public Check or Perform
 * method that takes the input type. It passes that method the configuration JSON, deserialized to
 * the object's ConfigurationType, and the input. Failures are wrapped with the failing index and
 * logged per configuration, so one broken configuration does not stop the others.
 * AutomaticActionWithConfigurationsJson holds the ordered conditions and actions that drive this
 * loop.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.Json;
using EasyStorage.Common.Infrastructure.Logger;

#nullable enable
namespace EasyStorage.Common.Modules.Configuration.AutomaticAction;

public static class AutomaticActionExecutor
{
    /// <summary>
    /// Completes without throwing in every case: errors are only logged. The selector type
    /// parameters restrict which condition and action implementations a caller accepts for this
    /// input type.
    /// </summary>
    public static async Task RunIfAllConditionsAreMet<TConditionSelector, TActionSelector, TInputParams>(
        IEnumerable<AutomaticActionWithConfigurationsJson> automaticActionConfigurations, TInputParams input,
        DefaultJsonService jsonService, ILoggerServiceBase loggerService)
        where TConditionSelector : IAutomaticActionConditionWithParameter<TInputParams>
        where TActionSelector : IAutomaticActionActionWithParameter<TInputParams>
    {
        // Catches errors raised outside a single configuration, such as the configuration sequence
        // itself failing while it is enumerated.
        try
        {
            foreach (AutomaticActionWithConfigurationsJson automaticActionConfiguration in
                     automaticActionConfigurations)
            {
                // Any exception from one configuration lands in the catch below it, is logged with
                // that configuration's Id, and the loop moves on to the next configuration.
                try
                {
                    // Starts true, so a configuration with no conditions runs its actions
                    // unconditionally.
                    bool allConditionsMet = true;

                    foreach (AutomaticActionWithConfigurationsJson.AutomaticActionConditionWithConfiguration condition
                             in automaticActionConfiguration.Conditions)
                    {
                        // The index is used only in log and exception messages, to point at the
                        // failing condition.
                        int conditionIndex = automaticActionConfiguration.Conditions.IndexOf(condition);

                        loggerService.CreateEvent(
                                $"Automatic action condition check. Index: {conditionIndex}, Type: {condition.AutomaticActionCondition.GetType().Name}")
                            .LogDebug();

                        try
                        {
                            Type resultedType = condition.AutomaticActionCondition.GetType();
                            var automaticActionInterfaceType = typeof(IAutomaticActionCondition<,>);
                            Type conditionSelectorType = typeof(TConditionSelector);

                            // Both checks must pass. The exception thrown here is wrapped with the
                            // index and ends as a logged error for the whole configuration, so no
                            // action of it runs.
                            if (!automaticActionInterfaceType.IsImplementedBy(resultedType) ||
                                !conditionSelectorType.IsImplementedBy(resultedType))
                            {
                                throw new InvalidCastException(
                                    $"Condition {condition.AutomaticActionCondition.GetType().Name} but should implement {typeof(TConditionSelector).Name} and {typeof(IAutomaticActionCondition<,>).Name}");
                            }

                            // Takes the first public method named Check that has a parameter of
                            // exactly TInputParams. A parameter declared as a base type or
                            // interface of the input does not match.
                            MethodInfo? checkMethod = resultedType.GetMethods()
                                .FirstOrDefault(m => m.Name == "Check" &&
                                                     m.GetParameters().Any(p => p.ParameterType == typeof(TInputParams)));

                            if (checkMethod == null)
                            {
                                throw new InvalidOperationException("Perform method not found.");
                            }

                            // The arguments go in the order configuration, then input, so Check
                            // must take exactly these two parameters in that order or Invoke
                            // throws. The configuration JSON is deserialized again on every check.
                            // A return value that is not a Task<bool> makes the cast throw.
                            Task<bool>? task = (Task<bool>?)checkMethod.Invoke(condition.AutomaticActionCondition,
                                new object?[]
                                {
                                    jsonService.Deserialize(condition.ConfigurationJson,
                                        condition.AutomaticActionCondition.ConfigurationType),
                                    input
                                });

                            if (task != null)
                            {
                                await task;
                            }

                            // A null task counts as a failed condition. Example: with conditions
                            // [A true, B false, C], A passes, B fails, C is never checked and the
                            // actions are skipped.
                            if (task == null || !task.Result)
                            {
                                loggerService.CreateEvent(
                                        $"Automatic action condition check failed. Index: {conditionIndex}, Type: {condition.AutomaticActionCondition.GetType().Name}")
                                    .LogDebug();
                                allConditionsMet = false;
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Wraps every condition error with its index. The outer catch logs it
                            // and the remaining conditions and all actions of this configuration
                            // are skipped.
                            throw new Exception($"Condition check failed. Index: {conditionIndex}", ex);
                        }
                    }

                    if (!allConditionsMet)
                    {
                        continue;
                    }

                    // Actions run sequentially, each awaited before the next starts, in the order
                    // they were added.
                    foreach (AutomaticActionWithConfigurationsJson.AutomaticActionWithConfiguration action
                             in automaticActionConfiguration.Actions)
                    {
                        int actionIndex = automaticActionConfiguration.Actions.IndexOf(action);

                        loggerService.CreateEvent(
                                $"Automatic action run. Index: {actionIndex}, Type: {action.AutomaticActionAction.GetType().Name}")
                            .LogDebug();

                        try
                        {
                            Type resultedType = action.AutomaticActionAction.GetType();
                            var automaticActionInterfaceType = typeof(IAutomaticActionAction<,>);
                            Type actionSelectorType = typeof(TActionSelector);

                            if (!automaticActionInterfaceType.IsImplementedBy(resultedType) ||
                                !actionSelectorType.IsImplementedBy(resultedType))
                            {
                                throw new InvalidCastException(
                                    $"Action {action.AutomaticActionAction.GetType().Name} but should implement {typeof(TActionSelector).Name} and {typeof(IAutomaticActionAction<,>).Name}");
                            }

                            // The lookup follows the same rule as for Check: the first public
                            // Perform with a parameter of exactly TInputParams, invoked with the
                            // configuration first and the input second.
                            MethodInfo? performMethod = resultedType.GetMethods()
                                .FirstOrDefault(m => m.Name == "Perform" &&
                                                     m.GetParameters().Any(p => p.ParameterType == typeof(TInputParams)));

                            if (performMethod == null)
                            {
                                throw new InvalidOperationException("Perform method not found.");
                            }

                            Task? task = (Task?)performMethod.Invoke(action.AutomaticActionAction,
                                new object?[]
                                {
                                    jsonService.Deserialize(action.ConfigurationJson,
                                        action.AutomaticActionAction.ConfigurationType),
                                    input
                                });

                            // A null return is treated as a synchronous action that already
                            // finished, so it is not awaited and no completion is logged.
                            if (task != null)
                            {
                                await task;

                                loggerService.CreateEvent(
                                        $"Automatic action run completed. Index: {actionIndex}, Type: {action.AutomaticActionAction.GetType().Name}")
                                    .LogDebug();
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failing action stops the rest of this configuration's actions.
                            // Actions that already completed are not undone.
                            throw new Exception($"Action run failed. Index: {actionIndex}", ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    loggerService.CreateEvent($"Automatic action error. Id: {automaticActionConfiguration.Id}")
                        .AddException(ex).LogError();
                }
            }
        }
        catch (Exception ex)
        {
            loggerService.CreateEvent($"Automatic actions error").AddException(ex).LogError();
        }
    }
}

/// <summary>
/// An ordered set of conditions and actions, each paired with its raw configuration JSON,
/// identified by Id and tied to an entity event. Order of addition is the order of execution.
/// </summary>
public class AutomaticActionWithConfigurationsJson
{
    private readonly List<AutomaticActionConditionWithConfiguration> _conditions;
    private readonly List<AutomaticActionWithConfiguration> _actions;

    public AutomaticActionWithConfigurationsJson(Guid id, Enum entityTypeEvent)
    {
        _conditions = new List<AutomaticActionConditionWithConfiguration>();
        _actions = new List<AutomaticActionWithConfiguration>();

        Id = id;
        EntityTypeEvent = entityTypeEvent;
    }

    public Guid Id { get; }

    /// <summary>
    /// Each access wraps the live list, so items added later are visible through a wrapper obtained
    /// earlier. Callers cannot modify the list through it.
    /// </summary>
    public ReadOnlyCollection<AutomaticActionConditionWithConfiguration> Conditions => _conditions.AsReadOnly();

    public ReadOnlyCollection<AutomaticActionWithConfiguration> Actions => _actions.AsReadOnly();

    /// <summary>
    /// Stored as a plain Enum, so any event enum type is accepted.
    /// </summary>
    public Enum EntityTypeEvent { get; }


    public void AddCondition(AutomaticActionConditionWithConfiguration condition)
    {
        _conditions.Add(condition);
    }

    public void AddAction(AutomaticActionWithConfiguration action)
    {
        _actions.Add(action);
    }

    /// <summary>
    /// Pairs a condition instance with its unparsed JSON, which the executor deserializes to the
    /// condition's ConfigurationType at check time.
    /// </summary>
    public class AutomaticActionConditionWithConfiguration
    {
        public AutomaticActionConditionWithConfiguration(IAutomaticActionCondition automaticActionCondition,
            string configurationJson)
        {
            AutomaticActionCondition = automaticActionCondition;
            ConfigurationJson = configurationJson;
        }

        public IAutomaticActionCondition AutomaticActionCondition { get; }

        public string ConfigurationJson { get; }
    }

    public class AutomaticActionWithConfiguration
    {
        public AutomaticActionWithConfiguration(IAutomaticActionAction automaticActionAction, string configurationJson)
        {
            AutomaticActionAction = automaticActionAction;
            ConfigurationJson = configurationJson;
        }

        public IAutomaticActionAction AutomaticActionAction { get; }

        public string ConfigurationJson { get; }
    }
}
