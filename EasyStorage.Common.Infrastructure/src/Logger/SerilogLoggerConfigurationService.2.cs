using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EasyStorage.Common.Infrastructure.Constants;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Filters;
using Serilog.Sinks.OpenTelemetry;
using Serilog.Sinks.SystemConsole.Themes;

namespace EasyStorage.Common.Infrastructure.Logger;

/// <summary>
/// Handles the configuration of Serilog logging for all defined LoggingContextConfigurations.
/// Supports per-tenant log level overrides that can be changed at runtime.
/// </summary>
public class SerilogLoggerConfigurationService
{
    /// <summary>
    /// Represents a single sink's identity, filter, and global rules dictionary.
    /// Built once during InitializeIfNotInitialized, read-only during ProcessOverrides.
    /// </summary>
    private sealed class SinkRegistration
    {
        public string Name { get; }
        public Dictionary<string, LogEventLevel> GlobalRules { get; }
        public DynamicContextLogFilter Filter { get; }
        
        /// <summary>
        /// Delegate that extracts this sink's configured LogLevel from a LogContextConfiguration config object.
        /// </summary>
        public Func<LogContextConfiguration, LogLevel?> GetLogLevel { get; }
        
        /// <summary>
        /// Delegate that determines whether this sink is enabled in a given configuration.
        /// </summary>
        public Func<LogContextConfiguration, bool> GetEnabled { get; }

        public SinkRegistration(string name, Func<LogContextConfiguration, LogLevel?> getLogLevel, Func<LogContextConfiguration, bool> getEnabled)
        {
            Name = name;
            GlobalRules = new Dictionary<string, LogEventLevel>();
            Filter = new DynamicContextLogFilter(GlobalRules);
            GetLogLevel = getLogLevel;
            GetEnabled = getEnabled;
        }
    }

    // Sinks are defined once here. Adding another sink requires only
    // adding its SinkRegistration here and its ConfigureXxxSink call — ProcessOverrides
    // handles the rest generically.
    private readonly SinkRegistration _consoleSink = new("Console", c => c.Console?.LogLevel, c => c.Console?.Enabled ?? false);
    private readonly SinkRegistration _debugSink  = new("Debug",   c => c.Debug?.LogLevel, c => c.Debug?.Enabled ?? false);
    private readonly SinkRegistration _fileSink   = new("File",    c => c.File?.LogLevel, c => c.File?.Enabled ?? false);
    private readonly SinkRegistration _seqSink    = new("Seq",     c => c.Seq?.LogLevel, c => c.Seq?.Enabled ?? false);
    private readonly SinkRegistration _otlpSink   = new("OpenTelemetry", c => c.OpenTelemetry?.LogLevel, c => c.OpenTelemetry?.Enabled ?? false);

    private readonly IOptions<LoggingOptions> _loggingOptions;

    private readonly SinkRegistration[] _allSinks;

    public SerilogLoggerConfigurationService(IOptions<LoggingOptions> loggingOptions)
    {
        _loggingOptions = loggingOptions;
        _allSinks = [_consoleSink, _debugSink, _fileSink, _seqSink, _otlpSink];
    }

    private const long SeqBufferSizeLimitBytes = 100L * 1024 * 1024; // 100 MB

    public const string LogDateTimeFormat = @"yyyy-MM-dd HH:mm:ss.fff";
    public const string DefaultOutputTemplate = @"[{Timestamp:" + LogDateTimeFormat + @"} {Level:u3} {SourceContext}] {Property} {Message:lj}{NewLine}{Exception}";

    /// <summary>
    /// Per-LoggingContextConfiguration level switch model. Each context gets one,
    /// stored by LoggingContextConfiguration.Context (empty string for the default catch-all).
    /// Read by ChangeLogLevel and GetCurrentLogLevel.
    /// </summary>
    private readonly Dictionary<string, LogLevelSwitchModel> _loggingLevelSwitches = new();
    private readonly object _lock = new();
    private bool _initialized;

    // Deferred override state: stored when ProcessOverrides is called before
    // InitializeIfNotInitialized.
    private Dictionary<string, Dictionary<string, LogEventLevel>>? _pendingOverrides;
    private Dictionary<string, string>? _pendingHostnameMapping;

    // Overrides most recently applied; consulted by ChangeLogLevel so switches keep admitting override levels.
    private Dictionary<string, Dictionary<string, LogEventLevel>>? _currentOverrides;

    /// <summary>
    /// Returns true when <paramref name="context"/> is blank, i.e. the caller refers to all contexts.
    /// </summary>
    public static bool AppliesToAllContexts(string? context) => string.IsNullOrEmpty(context);

    // The set of non-blank LoggingContextConfiguration contexts defined at startup.
    // Used by ConfigureSourceContextFilter to exclude un-keyed entries (e.g., "Microsoft", "System")
    // from the default catch-all sink, preventing duplicate output for third-party SourceContexts.
    private HashSet<string> _definedLogContexts = new();

    /// <summary>
    /// Lazily initializes Serilog based on LoggingContextConfigurations.
    /// </summary>
    public LoggerConfiguration InitializeIfNotInitialized(
        LoggerConfiguration loggerConfiguration,
        LogLevel? overrideLogLevel = null,
        params ILogEventEnricher[] enrichers)
    {
        lock (_lock)
        {
            if (_initialized)
            {
                return loggerConfiguration;
            }

            EnrichWithAdditionalProperties(loggerConfiguration);

            // MinimumLevel.Verbose() is a no-op filter for the root logger.
            // The actual level enforcement is done per-sink via ConfigureSinkWithEnrichers.
            loggerConfiguration = loggerConfiguration.MinimumLevel.Verbose();

            // Capture defined log contexts for the default catch-all filter
            _definedLogContexts = GetDefinedLogContexts();

            foreach (var context in _loggingOptions.Value.LoggingContextConfiguration)
            {
                ConfigureLoggingContext(loggerConfiguration, context, overrideLogLevel, enrichers);
            }

            _initialized = true;

            // Apply any overrides that were deferred because ProcessOverrides was called
            // before initialization.
            if (_pendingOverrides != null)
            {
                ApplyLogLevelOverridesInternal(_pendingOverrides, _pendingHostnameMapping);
                _pendingOverrides = null;
                _pendingHostnameMapping = null;
            }
        }

        return loggerConfiguration;
    }

    /// <summary>
    /// Updates each sink's filter and global rule dictionary; no Serilog logger rebuild needed.
    /// If initialization hasn't completed yet, overrides are stored and applied
    /// when InitializeIfNotInitialized runs.
    /// </summary>
    public void ApplyLogLevelOverrides(
        Dictionary<string, Dictionary<string, LogEventLevel>> logLevelOverrides,
        Dictionary<string, string>? hostnameToTenantName)
    {
        lock (_lock)
        {
            if (!_initialized)
            {
                // Defer until sinks are configured.
                _pendingOverrides = logLevelOverrides;
                _pendingHostnameMapping = hostnameToTenantName;
                return;
            }

            ApplyLogLevelOverridesInternal(logLevelOverrides, hostnameToTenantName);
        }
    }

    private void ApplyLogLevelOverridesInternal(
        Dictionary<string, Dictionary<string, LogEventLevel>> logLevelOverrides,
        Dictionary<string, string>? hostnameToTenantName)
    {
        foreach (var sink in _allSinks)
        {
            sink.Filter.UpdateOverrides(logLevelOverrides, hostnameToTenantName);
        }

        RecomputeAllSinkSwitches(logLevelOverrides);
        _currentOverrides = logLevelOverrides;

        _definedLogContexts = GetDefinedLogContexts();
    }

    /// <summary>
    /// Recomputes per-sink LoggingLevelSwitches as min(config level, lowest applicable override),
    /// so that the switch admits events that an override enables.
    /// </summary>
    private void RecomputeAllSinkSwitches(
        Dictionary<string, Dictionary<string, LogEventLevel>>? perTenantOverrides)
    {
        foreach (var kvp in _loggingLevelSwitches)
        {
            var model = kvp.Value;
            if (model.LogLevel == null)
            {
                continue;
            }

            var baseLevel = ConvertToSerilogLogLevel(model.LogLevel.Value);
            var lowestOverride = FindLowestApplicableOverrideLevel(
                ExtractContextKey(kvp.Key), perTenantOverrides);

            var computed = baseLevel;
            if (lowestOverride.HasValue && lowestOverride.Value < computed)
            {
                computed = lowestOverride.Value;
            }
            model.LogLevelSwitch.MinimumLevel = computed;
        }
    }

    /// <summary>
    /// Per-sink switch keys follow the format "{contextKey}:{sinkName}" (see GetOrCreateSinkLevelSwitch).
    /// Returns the prefix before the colon for override-filtering, or the whole key if no colon found.
    /// </summary>
    private static string ExtractContextKey(string switchKey)
    {
        var colonIndex = switchKey.IndexOf(':');
        return colonIndex >= 0 ? switchKey[..colonIndex] : switchKey;
    }

    /// <summary>
    /// Minimum value across all tenants' overrides whose override-key scope could match
    /// events flowing under <paramref name="contextKey"/>. Uses bidirectional prefix
    /// matching (either override-key is a prefix of context, or context is a prefix of
    /// override-key) because the sink switch spans all events for the context — a
    /// override-key anywhere in the prefix hierarchy can admit events the switch would otherwise reject.
    /// Returns null if no override applies (caller falls back to config level).
    /// </summary>
    private static LogEventLevel? FindLowestApplicableOverrideLevel(
        string contextKey,
        Dictionary<string, Dictionary<string, LogEventLevel>>? perTenantOverrides)
    {
        if (perTenantOverrides == null || perTenantOverrides.Count == 0)
        {
            return null;
        }

        LogEventLevel? lowest = null;
        foreach (var tenantOverrides in perTenantOverrides.Values)
        {
            if (tenantOverrides == null)
            {
                continue;
            }
            foreach (var overrideEntry in tenantOverrides)
            {
                var overrideContext = overrideEntry.Key;
                if (!IsOverrideApplicableToContext(overrideContext, contextKey))
                {
                    continue;
                }
                if (!lowest.HasValue || overrideEntry.Value < lowest.Value)
                {
                    lowest = overrideEntry.Value;
                }
            }
        }
        return lowest;
    }

    private static bool IsOverrideApplicableToContext(string? overrideContext, string contextKey)
    {
        // Empty override-key is the catch-all ("Default" rule); applies to all contexts.
        if (string.IsNullOrEmpty(overrideContext))
        {
            return true;
        }
        // Empty contextKey is the global entry — global overrides apply.
        if (string.IsNullOrEmpty(contextKey))
        {
            return true;
        }
        if (overrideContext == contextKey)
        {
            return true;
        }
        // Sink-switch direction: switch admits everything in the configured prefix; a more
        // specific (override-key) rule anywhere in that prefix can lower the gate.
        if (overrideContext.StartsWith(contextKey + ".", StringComparison.Ordinal))
        {
            return true;
        }
        // Filter-handoff direction: override-key sets the gate stricter than the configured
        // prefix level for SourceContexts under it (e.g., ".Api" rule applies when context=".Api.Tenant").
        if (contextKey.StartsWith(overrideContext + ".", StringComparison.Ordinal))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds additional log properties from configuration to the logger.
    /// Called once during initialization.
    /// </summary>
    private void EnrichWithAdditionalProperties(LoggerConfiguration loggerConfiguration)
    {
        foreach (var additionalProperty in _loggingOptions.Value.AdditionalLogProperties)
        {
            loggerConfiguration.Enrich.WithProperty(additionalProperty.Key, additionalProperty.Value);
        }
    }

    private HashSet<string> GetDefinedLogContexts()
    {
        return new HashSet<string>(
            _loggingOptions.Value.LoggingContextConfiguration
                .Select(l => l.Context)
                .Where(c => !string.IsNullOrWhiteSpace(c)));
    }

    /// <summary>
    /// Configures per-sink logger chains. Each sink gets its own LoggingLevelSwitch
    /// and filter, ensuring their minimum levels are independent.
    /// </summary>
    private void ConfigureLoggingContext(LoggerConfiguration loggerConfiguration, LogContextConfiguration context, LogLevel? overrideLogLevel, ILogEventEnricher[] enrichers)
    {
        var logLevelSwitchKey = context.Context ?? string.Empty;

        if (_loggingLevelSwitches.ContainsKey(logLevelSwitchKey))
        {
            return;
        }

        var minimumLogLevel = overrideLogLevel ?? context.LogLevel;
        var logLevelSwitch = new LogLevelSwitchModel(new LoggingLevelSwitch(ConvertToSerilogLogLevel(minimumLogLevel)), minimumLogLevel);
        _loggingLevelSwitches.Add(logLevelSwitchKey, logLevelSwitch);

        loggerConfiguration.WriteTo.Logger(l =>
        {
            l.MinimumLevel.Verbose();
            ConfigureSourceContextFilter(l, context.Context);

            ConfigureConsoleSink(l, context, logLevelSwitchKey, logLevelSwitch, overrideLogLevel, enrichers);
            ConfigureDebugSink(l, context, logLevelSwitchKey, logLevelSwitch, overrideLogLevel, enrichers);
            ConfigureFileSink(l, context, logLevelSwitchKey, logLevelSwitch, overrideLogLevel, enrichers);
            ConfigureSeqSink(l, context, logLevelSwitchKey, logLevelSwitch, overrideLogLevel, enrichers);
            ConfigureOpenTelemetrySink(l, context, logLevelSwitchKey, logLevelSwitch, overrideLogLevel, enrichers);
        });

        CollectSinkGlobalRules(context, logLevelSwitch, overrideLogLevel);
    }

    private void ConfigureSourceContextFilter(LoggerConfiguration logger, string? contextName)
    {
        if (string.IsNullOrWhiteSpace(contextName))
        {
            logger.Filter.ByExcluding(e => _definedLogContexts.Any(c => Matching.FromSource(c)(e)));
        }
        else
        {
            logger.Filter.ByIncludingOnly(Matching.FromSource(contextName));
        }
    }

    /// <summary>
    /// Unified per-sink configuration. All sinks share identical patterns:
    /// effective log level selection (base switch or per-sink switch) and
    /// the same enricher chain. The only difference is which sink extension method is called.
    /// </summary>
    private void ConfigureConsoleSink(LoggerConfiguration logger, LogContextConfiguration context, string logLevelSwitchKey, LogLevelSwitchModel defaultSwitch, LogLevel? overrideLogLevel, ILogEventEnricher[] enrichers)
    {
        if (context.Console?.Enabled != true)
        {
            return;
        }

        var levelSwitch = GetOrCreateSinkLevelSwitch(context.Console.LogLevel, logLevelSwitchKey, "Console", defaultSwitch, overrideLogLevel);

        logger.WriteTo.Logger(sink =>
        {
            ConfigureSinkWithEnrichers(sink, levelSwitch.LogLevelSwitch, _consoleSink.Filter, enrichers);
            WriteToSinkWithWrapper(sink.WriteTo, sc => sc.Console(outputTemplate: DefaultOutputTemplate, theme: AnsiConsoleTheme.Code));
        });
    }

    private void ConfigureDebugSink(LoggerConfiguration logger, LogContextConfiguration context, string logLevelSwitchKey, LogLevelSwitchModel defaultSwitch, LogLevel? overrideLogLevel, ILogEventEnricher[] enrichers)
    {
        if (context.Debug?.Enabled != true)
        {
            return;
        }

        var levelSwitch = GetOrCreateSinkLevelSwitch(context.Debug.LogLevel, logLevelSwitchKey, "Debug", defaultSwitch, overrideLogLevel);

        logger.WriteTo.Logger(sink =>
        {
            ConfigureSinkWithEnrichers(sink, levelSwitch.LogLevelSwitch, _debugSink.Filter, enrichers);
            WriteToSinkWithWrapper(sink.WriteTo, sc => sc.Debug(outputTemplate: DefaultOutputTemplate));
        });
    }

    private void ConfigureFileSink(LoggerConfiguration logger, LogContextConfiguration context, string logLevelSwitchKey, LogLevelSwitchModel defaultSwitch, LogLevel? overrideLogLevel, ILogEventEnricher[] enrichers)
    {
        if (context.File?.Enabled != true)
        {
            return;
        }

        var logFile = GetLogFilePath(string.IsNullOrWhiteSpace(context.File.FileName) ? @"easystorage.log" : context.File.FileName);
        var levelSwitch = GetOrCreateSinkLevelSwitch(context.File.LogLevel, logLevelSwitchKey, "File", defaultSwitch, overrideLogLevel);

        logger.WriteTo.Logger(sink =>
        {
            ConfigureSinkWithEnrichers(sink, levelSwitch.LogLevelSwitch, _fileSink.Filter, enrichers);
            WriteToSinkWithWrapper(sink.WriteTo, sc => sc.File(logFile, outputTemplate: DefaultOutputTemplate, fileSizeLimitBytes: 1024 * 1024 * 1024, rollOnFileSizeLimit: true, retainedFileCountLimit: 31));
        });
    }

    private void ConfigureSeqSink(LoggerConfiguration logger, LogContextConfiguration context, string logLevelSwitchKey, LogLevelSwitchModel defaultSwitch, LogLevel? overrideLogLevel, ILogEventEnricher[] enrichers)
    {
        if (context.Seq?.Enabled != true)
        {
            return;
        }

        var levelSwitch = GetOrCreateSinkLevelSwitch(context.Seq.LogLevel, logLevelSwitchKey, "Seq", defaultSwitch, overrideLogLevel);
        var bufferFileName = string.IsNullOrWhiteSpace(context.Seq.BufferFileName) ? null : GetLogFilePath(context.Seq.BufferFileName);

        logger.WriteTo.Logger(sink =>
        {
            ConfigureSinkWithEnrichers(sink, levelSwitch.LogLevelSwitch, _seqSink.Filter, enrichers);
            WriteToSinkWithWrapper(sink.WriteTo, sc => sc.Seq(context.Seq.ServerUrl, apiKey: context.Seq.ApiKey, bufferBaseFilename: bufferFileName, bufferSizeLimitBytes: SeqBufferSizeLimitBytes));
        });
    }


    private void ConfigureOpenTelemetrySink(LoggerConfiguration logger, LogContextConfiguration context, string logLevelSwitchKey, LogLevelSwitchModel defaultSwitch, LogLevel? overrideLogLevel, ILogEventEnricher[] enrichers)
    {
        if (context.OpenTelemetry?.Enabled != true || string.IsNullOrWhiteSpace(context.OpenTelemetry.Endpoint))
        {
            return;
        }

        var endpoint = context.OpenTelemetry.Endpoint;

        var levelSwitch = GetOrCreateSinkLevelSwitch(context.OpenTelemetry.LogLevel, logLevelSwitchKey, "OpenTelemetry", defaultSwitch, overrideLogLevel);

        logger.WriteTo.Logger(sink =>
        {
            ConfigureSinkWithEnrichers(sink, levelSwitch.LogLevelSwitch, _otlpSink.Filter, enrichers);
            // Service identity rides via ResourceAttributes (vendor-neutral OTel
            // semantic convention). Falls back to LoggingOptions.AdditionalLogProperties["ApplicationName"]
            // if the sink doesn't carry its own ServiceName.
            var serviceName = ResolveOtlpServiceName(context);
            WriteToSinkWithWrapper(sink.WriteTo, sc =>
                sc.OpenTelemetry(o =>
                {
                    o.Endpoint = endpoint;
                    o.Protocol = OtlpProtocol.Grpc;
                    if (!string.IsNullOrWhiteSpace(serviceName))
                    {
                        o.ResourceAttributes["service.name"] = serviceName;
                    }
                }));
        });
    }

    /// <summary>
    /// Resolves the OTel service.name to use: the per-sink ServiceName wins; otherwise falls back to
    /// AdditionalLogProperties["ApplicationName"].
    /// </summary>
    private string? ResolveOtlpServiceName(LogContextConfiguration context)
    {
        if (!string.IsNullOrWhiteSpace(context.OpenTelemetry?.ServiceName))
        {
            return context.OpenTelemetry!.ServiceName;
        }
        return _loggingOptions.Value.AdditionalLogProperties.TryGetValue("ApplicationName", out var appName)
            ? appName
            : null;
    }

    /// <summary>
    /// Collects each enabled sink's effective config-level rule into its registration's GlobalRules dictionary.
    /// Uses overrideLogLevel ?? sinkLogLevel ?? the context switch's configured level.
    /// </summary>
    private void CollectSinkGlobalRules(LogContextConfiguration context, LogLevelSwitchModel switchModel, LogLevel? overrideLogLevel)
    {
        var contextKey = context.Context ?? string.Empty;

        foreach (var sink in _allSinks)
        {
            var sinkLogLevel = sink.GetLogLevel(context);
            var sinkEnabled = sink.GetEnabled(context);
            CollectSinkGlobalRule(contextKey, sinkLogLevel, sinkEnabled, switchModel, overrideLogLevel, sink.GlobalRules);
        }
    }

    private static void CollectSinkGlobalRule(
        string contextKey,
        LogLevel? sinkLogLevel,
        bool sinkEnabled,
        LogLevelSwitchModel switchModel,
        LogLevel? overrideLogLevel,
        Dictionary<string, LogEventLevel> sinkRules)
    {
        if (!sinkEnabled)
        {
            return;
        }

        // Use overrideLogLevel when available (CLI/programmatic overrides at broadest scope),
        // then the per-sink level, then the context switch's configured level.
        var effectiveLogLevel = overrideLogLevel ?? sinkLogLevel ?? switchModel.LogLevel;
        if (effectiveLogLevel.HasValue)
        {
            sinkRules[contextKey] = ConvertToSerilogLogLevel(effectiveLogLevel.Value);
        }
    }

    /// <summary>
    /// Returns the base context switch or creates a per-sink switch for sinks with
    /// custom LogLevel configuration. Returns the base switch when no per-sink LogLevel
    /// is set or when a broad overrideLogLevel (CLI/programmatic) is active at the context level.
    /// </summary>
    private LogLevelSwitchModel GetOrCreateSinkLevelSwitch(LogLevel? sinkLogLevel, string logLevelSwitchKey, string sinkName, LogLevelSwitchModel defaultSwitch, LogLevel? overrideLogLevel)
    {
        // No per-sink override or a broad override is active — use the context switch
        if (!sinkLogLevel.HasValue || overrideLogLevel.HasValue)
        {
            return defaultSwitch;
        }

        var switchKey = logLevelSwitchKey + ":" + sinkName;
        var model = new LogLevelSwitchModel(new LoggingLevelSwitch(ConvertToSerilogLogLevel(sinkLogLevel.Value)), sinkLogLevel.Value);
        _loggingLevelSwitches.Add(switchKey, model);
        return model;
    }

    /// <summary>
    /// Applies the level switch, the per-tenant filter and the enricher chain to a sink logger.
    /// </summary>
    private static void ConfigureSinkWithEnrichers(
        LoggerConfiguration sink,
        LoggingLevelSwitch levelSwitch,
        ILogEventFilter? perTenantFilter,
        ILogEventEnricher[] enrichers)
    {
        sink.MinimumLevel.ControlledBy(levelSwitch);
        if (perTenantFilter != null)
        {
            sink.Filter.With(perTenantFilter);
        }
        sink.Enrich.FromLogContext()
                   .Enrich.With(enrichers);
    }

    private static void WriteToSinkWithWrapper(LoggerSinkConfiguration lsc, Action<LoggerSinkConfiguration> writeTo)
    {
        var loggingLevelSink = LoggerSinkConfiguration.Wrap(wrapped => new SerilogChangeLogLevelToWarningForLogEventsNotFromEasyStorageWrapper(wrapped), writeTo);
        lsc.Sink(loggingLevelSink);
    }

    private static string? GetLogFilePath(string logFile)
    {
        if (!Path.IsPathRooted(logFile))
        {
            var parentPath = Path.GetDirectoryName(AppContext.BaseDirectory);
            if (parentPath != null)
            {
                var configFilePath = Path.Combine(parentPath, logFile);
                return configFilePath;
            }
        }

        return logFile;
    }

    /// <summary>
    /// Looks up the LoggingLevelSwitch for the given context and maps its MinimumLevel
    /// back to the nearest LogLevel. Defaults to Error if the switch is unknown.
    /// </summary>
    public LogLevel GetCurrentLogLevel(string? context = null)
    {
        var loggingConfigKey = context ?? string.Empty;

        if (!_loggingLevelSwitches.TryGetValue(loggingConfigKey, out var loggingSwitch))
        {
            return LogLevel.Error;
        }

        return ConvertFromSerilogLogLevel(loggingSwitch.LogLevelSwitch.MinimumLevel);
    }

    public static LogEventLevel ConvertToSerilogLogLevel(LogLevel logLevel)
    {

        return logLevel switch
        {
            LogLevel.Trace => LogEventLevel.Verbose,
            LogLevel.Debug => LogEventLevel.Debug,
            LogLevel.Information => LogEventLevel.Information,
            LogLevel.Warning => LogEventLevel.Warning,
            LogLevel.Error => LogEventLevel.Error,
            LogLevel.Critical => LogEventLevel.Fatal,
            LogLevel.None => LogEventLevel.Fatal,
        };
    }

    private static LogLevel ConvertFromSerilogLogLevel(LogEventLevel logLevel)
    {
        return logLevel switch
        {
            LogEventLevel.Verbose => LogLevel.Trace,
            LogEventLevel.Debug => LogLevel.Debug,
            LogEventLevel.Information => LogLevel.Information,
            LogEventLevel.Warning => LogLevel.Warning,
            LogEventLevel.Error => LogLevel.Error,
            LogEventLevel.Fatal => LogLevel.Critical,
        };
    }

    /// <summary>
    /// Changes the log level on all contexts matching the specified context,
    /// or on the default (blank) context when no context is specified.
    /// </summary>
    public void ChangeLogLevel(LogLevel? logLevel, string? context = null)
    {
        foreach (var lls in _loggingLevelSwitches.Where(s => IsMatchingContext(s.Key, context)))
        {
            var effectiveLevel = logLevel ?? lls.Value.LogLevel;
            if (effectiveLevel != null)
            {
                var computed = ConvertToSerilogLogLevel(effectiveLevel.Value);
                var lowestOverride = FindLowestApplicableOverrideLevel(ExtractContextKey(lls.Key), _currentOverrides);
                if (lowestOverride.HasValue && lowestOverride.Value < computed)
                {
                    computed = lowestOverride.Value;
                }
                lls.Value.LogLevelSwitch.MinimumLevel = computed;
            }
        }
    }

    private static bool IsMatchingContext(string key, string? context)
    {
        if (string.IsNullOrWhiteSpace(context))
        {
            return string.IsNullOrWhiteSpace(ExtractContextKey(key));
        }

        var contextKey = ExtractContextKey(key);
        return !string.IsNullOrWhiteSpace(contextKey)
               && (contextKey == context || contextKey.StartsWith(context + ".", StringComparison.Ordinal));
    }

    /// <summary>
    /// A log event filter that consults a mutable Dictionary<string,LogEventLevel>
    /// for per-context, per-tenant level overrides. Thread-safe via lock on updates.
    /// The dictionary keys are per-override context; empty key = tenant-wide rule.
    /// Also consults _globalRules, which apply regardless of whether the event's tenant
    /// comes from the hostname-to-tenant mapping or from a TenantName property.
    /// If no rule matches, returns false (unmatched).
    /// </summary>
    private class DynamicContextLogFilter : ILogEventFilter
    {
        /// <remarks>
        /// Global rules keyed by context; an empty key applies to every event
        /// regardless of tenant attribution. Tenant-keyed rules live in _perTenantOverrides
        /// and are consulted only when the event names that tenant.
        /// </remarks>
        private readonly Dictionary<string, LogEventLevel> _globalRules;
        private readonly object _updateLock = new();
        private Dictionary<string, Dictionary<string, LogEventLevel>> _perTenantOverrides = new();
        private Dictionary<string, string> _hostnameToTenantName = new();

        public DynamicContextLogFilter(Dictionary<string, LogEventLevel>? globalRules = null)
        {
            _globalRules = globalRules ?? new();
        }

        public void UpdateOverrides(
            Dictionary<string, Dictionary<string, LogEventLevel>> perTenantOverrides,
            Dictionary<string, string>? hostnameToTenantName)
        {
            lock (_updateLock)
            {
                _hostnameToTenantName = hostnameToTenantName ?? _hostnameToTenantName;
                _perTenantOverrides = perTenantOverrides;
            }
        }

        public bool IsEnabled(LogEvent logEvent)
        {
            var sourceContext = GetSourceContext(logEvent);

            // Global rules: matched before tenant resolution because tenantName may be
            // null for file-based / background events in multi-tenant deployments,
            // which would otherwise bypass the blank rule entirely.
            if (_globalRules.Count > 0 && MatchesGlobalRules(logEvent, sourceContext))
            {
                return true;
            }

            // Single-snapshot access: the dictionaries are replaced atomically
            // by UpdateOverrides under _updateLock, so reading the per-tenant map locklessly
            // is safe against torn snapshots.
            var perTenant = _perTenantOverrides;
            if (perTenant.Count == 0)
            {
                return false;
            }

            var tenantName = GetTenantName(logEvent);
            if (tenantName == null)
            {
                return false;
            }

            return perTenant.TryGetValue(tenantName, out var overrides)
                && MatchesContextOverrides(logEvent, sourceContext, overrides);
        }

        private bool MatchesGlobalRules(LogEvent logEvent, string? sourceContext)
        {
            // Empty-key (blank) entry is the catch-all — matches every event regardless of context.
            // Non-empty entries match SourceContext exactly or as a "." delimited prefix.
            // The blank entry skips a source that a named entry covers.
            foreach (var rule in _globalRules)
            {
                var prefix = rule.Key;
                var requiredLevel = rule.Value;

                if (string.IsNullOrEmpty(prefix))
                {
                    if (logEvent.Level >= requiredLevel && !IsCoveredByNamedRule(sourceContext))
                    {
                        return true;
                    }
                    continue;
                }

                if (sourceContext != null &&
                    (sourceContext == prefix || sourceContext.StartsWith(prefix + ".", StringComparison.Ordinal)))
                {
                    if (logEvent.Level >= requiredLevel)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private bool IsCoveredByNamedRule(string? sourceContext)
        {
            return sourceContext != null && _globalRules.Keys.Any(c => !string.IsNullOrEmpty(c)
                && (sourceContext == c || sourceContext.StartsWith(c + ".", StringComparison.Ordinal)));
        }

        private static string? GetSourceContext(LogEvent logEvent)
        {
            if (logEvent.Properties.TryGetValue("SourceContext", out var value) &&
                value is ScalarValue scalar &&
                scalar.Value is string ctx)
            {
                return ctx;
            }
            return null;
        }

        private string? GetTenantName(LogEvent logEvent)
        {
            // First try the TenantName property
            if (logEvent.Properties.TryGetValue("TenantName", out var value) &&
                value is ScalarValue scalar &&
                scalar.Value is string tenantName)
            {
                return tenantName;
            }

            // Fallback: resolve tenant from Host header via proxy hostname mapping.
            return ResolveTenantFromHost(logEvent);
        }

        /// <summary>
        /// Resolves tenant name from the Host property using the hostname-to-tenant mapping.
        /// Used as a fallback when the event carries no TenantName property.
        /// </summary>
        private string? ResolveTenantFromHost(LogEvent logEvent)
        {
            if (!logEvent.Properties.TryGetValue("Host", out var hostValue)
                || hostValue is not ScalarValue scalar
                || scalar.Value is not string hostHeader)
            {
                return null;
            }

            var mapping = _hostnameToTenantName;
            if (mapping.Count == 0)
            {
                return null;
            }

            var hostKey = hostHeader.ToLowerInvariant();

            // Exact match first (e.g., "tenant.example:443")
            if (mapping.TryGetValue(hostKey, out var tenantName))
            {
                return tenantName;
            }

            // Hostname without port (e.g., "tenant.example" from "tenant.example:443")
            var colonIndex = hostKey.LastIndexOf(':');
            if (colonIndex > 0)
            {
                var hostnameOnly = hostKey[..colonIndex];
                if (mapping.TryGetValue(hostnameOnly, out tenantName))
                {
                    return tenantName;
                }
            }

            return null;
        }

        private static bool MatchesContextOverrides(
            LogEvent logEvent,
            string? sourceContext,
            Dictionary<string, LogEventLevel> contextOverrides)
        {
            // Empty key unconditionally matches ALL SourceContexts for that tenant —
            // the tenant-wide blanket rule.
            // Only a specific context key falls through to the SourceContext prefix logic below.
            foreach (var rule in contextOverrides)
            {
                var prefix = rule.Key;
                var requiredLevel = rule.Value;

                if (string.IsNullOrEmpty(prefix))
                {
                    if (logEvent.Level >= requiredLevel)
                    {
                        return true;
                    }
                    continue;
                }

                // Explicit context key: match SourceContext hierarchically
                // (exact match or starts with "." delimiter to prevent matching unrelated contexts).
                if (sourceContext != null &&
                    (sourceContext == prefix || sourceContext.StartsWith(prefix + ".", StringComparison.Ordinal)))
                {
                    if (logEvent.Level >= requiredLevel)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
