/*
 * Ties automatic actions to an event type: it fetches the configurations for the event from the
 * provider and hands them to AutomaticActionExecutor together with the input. The selector type
 * arguments pass through unchanged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Json;
using EasyStorage.Common.Infrastructure.Logger;

#nullable enable
namespace EasyStorage.Common.Modules.Configuration.AutomaticAction.Services;

public sealed class AutomaticActionRunService<TEventType> where TEventType : Enum
{
    private readonly ILoggerService<AutomaticActionRunService<TEventType>> _loggerService;
    private readonly IAutomaticActionConfigurationProvider<TEventType> _configurationProvider;
    private readonly DefaultJsonService _jsonService;

    public AutomaticActionRunService(IAutomaticActionConfigurationProvider<TEventType> configurationProvider,
        DefaultJsonService jsonService, ILoggerService<AutomaticActionRunService<TEventType>> loggerService)
    {
        _configurationProvider = configurationProvider;
        _jsonService = jsonService;
        _loggerService = loggerService;
    }

    public async Task RunIfAllConditionsAreMet<TConditionSelector, TActionSelector, TInputParams>(TEventType eventType,
        TInputParams input, CancellationToken cancellationToken)
        where TConditionSelector : IAutomaticActionConditionWithParameter<TInputParams>
        where TActionSelector : IAutomaticActionActionWithParameter<TInputParams>
    {
        // The fetch runs outside the executor's error handling, so a provider failure or
        // cancellation reaches the caller. The token is used only here and does not reach the
        // conditions or actions.
        var automaticActionConfigurations = await _configurationProvider.GetConfiguration(eventType, cancellationToken);

        _loggerService.CreateEvent($"Running automatic actions").AddProperty("EventType", eventType).LogDebug();

        // This call never throws for condition or action failures. Those are logged through this
        // service's logger.
        await AutomaticActionExecutor.RunIfAllConditionsAreMet<TConditionSelector, TActionSelector, TInputParams>(
            automaticActionConfigurations, input, _jsonService, _loggerService);
    }
}
