/*
 * Builds one Serilog pipeline from the configured logging contexts and keeps its levels adjustable
 * at runtime. Initialization runs once under a lock. The root is opened to Verbose, and each
 * context gets a sub-logger filtered by source context. Inside it, each enabled sink gets its own
 * sub-logger gated by a LoggingLevelSwitch, then by that sink's shared DynamicContextLogFilter,
 * then written through a wrapper sink. Switches live in one dictionary keyed by context or
 * context:sink, and each sink filter holds per-context global rules plus per-tenant overrides.
 * Override updates that arrive before initialization are buffered and applied right after it.
 */
#nullable enable
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Serilog;
using Serilog.Events;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Filters;
using Serilog.Sinks.SystemConsole.Themes;

namespace EasyStorage.Common.Infrastructure.Logger;

/// <summary>
/// Every sink sub-logger built here captures switches and filters owned by this instance, so
/// runtime level changes only reach pipelines configured through the same instance.
/// </summary>
public class SerilogLoggerConfigurationService
{
    /// <summary>
    /// Passed to the Seq sink as its buffer size limit; 100 * 1024 * 1024 evaluates to 104,857,600
    /// bytes.
    /// </summary>
    private const long SeqBufferSizeLimitBytes = 100 * 1024 * 1024; // 100MB disk buffer for Seq

    public const string LogDateTimeFormat = "yyyy-MM-dd HH:mm:ss.fff";

    /// <summary>
    /// The doubled braces survive interpolation as single braces, so the template reads
    /// [{Timestamp:yyyy-MM-dd HH:mm:ss.fff} {Level:u3} {SourceContext}] {Property} {Message:lj},
    /// then a newline and the exception; u3 renders levels as three upper-case letters such as INF.
    /// </summary>
    public const string DefaultOutputTemplate =
        $"[{{Timestamp:{LogDateTimeFormat}}} {{Level:u3}} {{SourceContext}}] {{Property}} {{Message:lj}}{{NewLine}}{{Exception}}";

    /// <summary>
    /// Keys are the context name (empty for the global context) for a context-wide switch, or
    /// context:sink, such as Api:File, for a sink with its own level; ExtractContextKey recovers
    /// the context part. Each model keeps its configured level so it can be restored.
    /// </summary>
    private readonly Dictionary<string, LogLevelSwitchModel> _loggingLevelSwitches = new();
    private readonly object _lock = new();
    private readonly IOptions<LoggingOptions> _loggingOptions;
    /// <summary>
    /// Read on every event by the global context's exclusion filter and reassigned wholesale, so
    /// that lambda sees each new set without being rebuilt.
    /// </summary>
    private HashSet<string> _definedLogContexts = new();

    // Each sink has its own dynamic filter but they all share the same pair of objects
    // (Filter.With() calls within the same sub-logger config reuse the same filter instances),
    // so we can keep a single reference to each for the shared methods (UpdateOverrides, ChangeLogLevel, AppliesToAllContexts)
    private readonly SinkRegistration _consoleSink;
    private readonly SinkRegistration _debugSink;
    private readonly SinkRegistration _fileSink;
    private readonly SinkRegistration _seqSink;
    private readonly SinkRegistration _otlpSink;
    private readonly SinkRegistration[] _allSinks;
    /// <summary>
    /// Read and written only under _lock; once true, InitializeIfNotInitialized adds nothing more
    /// and overrides apply immediately.
    /// </summary>
    private bool _initialized;

    // Buffered overrides from InitializeLogLevelService that arrive before first log init
    // (DI singletons are created during host startup, before UseEasyStorageLogging runs)
    private Dictionary<string, Dictionary<string, LogEventLevel>>? _pendingOverrides;
    /// <summary>
    /// Only the most recent call made before initialization is kept, because each buffered call
    /// replaces both the overrides and the hostname mapping.
    /// </summary>
    private Dictionary<string, string>? _pendingHostnameMapping;

    // Overrides most recently applied; ChangeLogLevel keeps switches low enough to admit them.
    private Dictionary<string, Dictionary<string, LogEventLevel>>? _currentOverrides;

    // Property name used to scope log override rules by tenant.
    // Stamped by EasyStoragePortalService for multi-tenant areas, read by the file sink's nested
    // dynamic filter to select which set of per-tenant overrides applies to the current event.
    private const string TenantNamePropertyName = "TenantName";

    /// <summary>
    /// Each registration reads one section of a context configuration; a missing section yields no
    /// level and counts as disabled, so the sink is skipped for that context.
    /// </summary>
    public SerilogLoggerConfigurationService(IOptions<LoggingOptions> loggingOptions)
    {
        _loggingOptions = loggingOptions;

        _consoleSink = new SinkRegistration("Console",
            c => c.Console?.LogLevel,
            c => c.Console?.Enabled ?? false);
        _debugSink = new SinkRegistration("Debug",
            c => c.Debug?.LogLevel,
            c => c.Debug?.Enabled ?? false);
        _fileSink = new SinkRegistration("File",
            c => c.File?.LogLevel,
            c => c.File?.Enabled ?? false);
        _seqSink = new SinkRegistration("Seq",
            c => c.Seq?.LogLevel,
            c => c.Seq?.Enabled ?? false);
        _otlpSink = new SinkRegistration("OpenTelemetry",
            c => c.OpenTelemetry?.LogLevel,
            c => c.OpenTelemetry?.Enabled ?? false);

        // This order is only the order in which filters are updated and global rules are
        // collected.
        _allSinks = [_consoleSink, _debugSink, _fileSink, _seqSink, _otlpSink];
    }

    /// <summary>
    /// Only null and empty count as global; a whitespace-only name returns false here.
    /// </summary>
    public static bool AppliesToAllContexts(string? context)
    {
        return string.IsNullOrEmpty(context);
    }

    /// <summary>
    /// Returns the given configuration with the whole pipeline added on the first call; any later
    /// call returns its argument untouched, so only the configuration passed on the first call
    /// carries sinks.
    /// </summary>
    public LoggerConfiguration InitializeIfNotInitialized(LoggerConfiguration loggerConfiguration,
        LogLevel? overrideLogLevel = null, params ILogEventEnricher[] enrichers)
    {
        lock (_lock)
        {
            if (_initialized)
            {
                return loggerConfiguration;
            }

            // Properties are attached at the root, so they reach every context branch and sink.
            EnrichWithAdditionalProperties(loggerConfiguration);
            // Opening the root to Verbose leaves every level decision to the per-sink switches and
            // filters further down.
            loggerConfiguration = loggerConfiguration.MinimumLevel.Verbose();
            // Filled before the contexts are configured, so the global context's exclusion filter
            // knows every named context once events start flowing.
            _definedLogContexts = GetDefinedLogContexts();

            foreach (var context in _loggingOptions.Value.LoggingContextConfiguration)
            {
                ConfigureLoggingContext(loggerConfiguration, context, overrideLogLevel, enrichers);
            }

            _initialized = true;

            // Apply any overrides that were buffered before initialization
            if (_pendingOverrides != null)
            {
                // Buffered overrides can only be applied now, once the switches and filters exist.
                // The lock is still held, so a concurrent ApplyLogLevelOverrides call cannot be
                // buffered after this point and then lost.
                ApplyLogLevelOverridesInternal(_pendingOverrides, _pendingHostnameMapping);
                _pendingOverrides = null;
                _pendingHostnameMapping = null;
            }
        }

        return loggerConfiguration;
    }

    /// <summary>
    /// Updates per-tenant log level overrides on all dynamic filters and recomputes per-context sink level switches.
    /// Thread-safe — can be called at any time (startup, tenant provisioning, runtime changes).
    /// If called before Serilog is initialized, the overrides are buffered and applied when initialization completes.
    /// </summary>
    public void ApplyLogLevelOverrides(Dictionary<string, Dictionary<string, LogEventLevel>> logLevelOverrides,
        Dictionary<string, string>? hostnameToTenantName)
    {
        lock (_lock)
        {
            // Before initialization there are no switches to recompute, so the latest arguments
            // are kept for InitializeIfNotInitialized to apply.
            if (!_initialized)
            {
                _pendingOverrides = logLevelOverrides;
                _pendingHostnameMapping = hostnameToTenantName;
                return;
            }

            ApplyLogLevelOverridesInternal(logLevelOverrides, hostnameToTenantName);
        }
    }

    /// <summary>
    /// Runs only under _lock; it updates every sink filter first, then recomputes the switches from
    /// the same overrides.
    /// </summary>
    private void ApplyLogLevelOverridesInternal(Dictionary<string, Dictionary<string, LogEventLevel>> logLevelOverrides,
        Dictionary<string, string>? hostnameToTenantName)
    {
        foreach (var sink in _allSinks)
        {
            // All five filters receive the same dictionary instances, so every sink works from one
            // set of tenant rules and one host mapping.
            sink.Filter.UpdateOverrides(logLevelOverrides, hostnameToTenantName);
        }

        RecomputeAllSinkSwitches(logLevelOverrides);
        _currentOverrides = logLevelOverrides;
        // Rebuilds the named-context set from the current options value.
        _definedLogContexts = GetDefinedLogContexts();
    }

    /// <summary>
    /// Recomputes <c>MinimumLevel</c> on every per-context sink <see cref="LoggingLevelSwitch"/>
    /// as <c>max(context default, lowest applicable override)</c>. This lets Serilog's own pipeline level check
    /// safely skip events that no tenant could ever match (because they are below every
    /// tenant's minimum), so the dynamic filter becomes a second-level tenant-specific gate.
    /// </summary>
    private void RecomputeAllSinkSwitches(
        Dictionary<string, Dictionary<string, LogEventLevel>>? perTenantOverrides)
    {
        // Covers both context-wide and context:sink switches; a switch with no configured level is
        // left as it is.
        foreach (var kvp in _loggingLevelSwitches)
        {
            var model = kvp.Value;
            if (model.LogLevel == null)
            {
                continue;
            }

            var defaultMinimum = ConvertToSerilogLogLevel(model.LogLevel.Value);
            // Sink-specific switches are matched by their context part only, so Api:File is
            // compared against overrides such as Api.
            var contextKey = ExtractContextKey(kvp.Key);
            var lowestOverride = FindLowestApplicableOverrideLevel(contextKey, perTenantOverrides);

            // Example: a default of Information and a tenant override of Debug for Api.Orders give
            // Debug on the Api switches. An override of Warning leaves Information, because the
            // switch only ever moves below its default, never above it.
            var newMinimum = defaultMinimum;
            if (lowestOverride.HasValue && lowestOverride.Value < newMinimum)
            {
                newMinimum = lowestOverride.Value;
            }

            // A LoggingLevelSwitch change takes effect for events written after this point without
            // rebuilding the logger.
            model.LogLevelSwitch.MinimumLevel = newMinimum;
        }
    }

    /// <summary>
    /// Example: Api:File gives Api. A key without a colon, including the empty global key, is
    /// returned whole.
    /// </summary>
    private static string ExtractContextKey(string switchKey)
    {
        var colonIndex = switchKey.IndexOf(':');
        return colonIndex >= 0 ? switchKey.Substring(0, colonIndex) : switchKey;
    }

    /// <summary>
    /// Returns the lowest (most permissive) minimum level among per-tenant overrides that could apply
    /// to the given logging context key. An override applies when its context is a hierarchical
    /// prefix-match with <paramref name="contextKey"/> in either direction (the override scopes more
    /// specifically, or the logging context does) OR when the override is the global default (empty key).
    /// Returns <c>null</c> when there are no relevant overrides — the switch then keeps its own default.
    /// </summary>
    private static LogEventLevel? FindLowestApplicableOverrideLevel(
        string contextKey,
        Dictionary<string, Dictionary<string, LogEventLevel>>? perTenantOverrides)
    {
        // Null or empty overrides return null, which leaves each switch at its configured default.
        if (perTenantOverrides == null || perTenantOverrides.Count == 0)
        {
            return null;
        }

        LogEventLevel? lowest = null;
        // The lowest level across all tenants is taken, because one switch serves events from
        // every tenant; a tenant with a null dictionary is skipped.
        foreach (var tenantOverrides in perTenantOverrides.Values)
        {
            if (tenantOverrides == null)
            {
                continue;
            }

            foreach (var kvp in tenantOverrides)
            {
                if (!IsOverrideApplicableToContext(kvp.Key, contextKey))
                {
                    continue;
                }

                if (!lowest.HasValue || kvp.Value < lowest.Value)
                {
                    lowest = kvp.Value;
                }
            }
        }

        return lowest;
    }

    /// <summary>
    /// Example with context Api: overrides Api, Api.Orders and the empty key apply, but ApiX does
    /// not, because matching requires the dot separator.
    /// </summary>
    private static bool IsOverrideApplicableToContext(string overrideContext, string contextKey)
    {
        if (string.IsNullOrEmpty(overrideContext))
        {
            // Global override ("" key) applies to every context.
            return true;
        }

        if (string.IsNullOrEmpty(contextKey))
        {
            // Global sink — no context to restrict against.
            return true;
        }

        if (overrideContext == contextKey)
        {
            return true;
        }

        // The override is narrower than the context: an Api.Orders override needs the Api switches
        // low enough to let its events reach the filter.
        if (overrideContext.StartsWith(contextKey + ".", StringComparison.Ordinal))
        {
            return true;
        }

        // The context is narrower than the override: an Api override also covers a context named
        // Api.Orders.
        if (contextKey.StartsWith(overrideContext + ".", StringComparison.Ordinal))
        {
            return true;
        }

        return false;
    }

    private void EnrichWithAdditionalProperties(LoggerConfiguration loggerConfiguration)
    {
        foreach (var prop in _loggingOptions.Value.AdditionalLogProperties)
        {
            loggerConfiguration.Enrich.WithProperty(prop.Key, prop.Value);
        }
    }

    private HashSet<string> GetDefinedLogContexts()
    {
        // Blank and whitespace-only context names are left out, since they denote the global
        // context; duplicate names collapse in the set.
        return [.._loggingOptions.Value.LoggingContextConfiguration.Select(l => l.Context).Where(c => !string.IsNullOrWhiteSpace(c))];
    }

    /// <summary>
    /// Registers the context-wide switch, then builds the context's sub-logger with one nested
    /// sub-logger per enabled sink, then records this context's global rule for each sink's filter.
    /// </summary>
    private void ConfigureLoggingContext(LoggerConfiguration loggerConfiguration, LogContextConfiguration context,
        LogLevel? overrideLogLevel, ILogEventEnricher[] enrichers)
    {
        // A null context name becomes the empty key used for the global context.
        var logLevelSwitchKey = context.Context ?? string.Empty;

        // A repeated context name is skipped entirely, so the first entry with that name wins.
        if (_loggingLevelSwitches.ContainsKey(logLevelSwitchKey))
        {
            return;
        }

        // A non-null overrideLogLevel replaces the configured level of the context and of all its
        // sinks.
        var contextDefaultLevel = overrideLogLevel ?? context.LogLevel;
        var logLevelSwitch = new LogLevelSwitchModel(
            new LoggingLevelSwitch(ConvertToSerilogLogLevel(contextDefaultLevel)),
            contextDefaultLevel);
        _loggingLevelSwitches.Add(logLevelSwitchKey, logLevelSwitch);

        // The configure callback runs while this sub-logger is being built, so the sink switches
        // it registers already exist when CollectSinkGlobalRules runs below.
        loggerConfiguration.WriteTo.Logger(l =>
        {
            // Verbose here too, so the only gates are the source filter and each sink's own switch
            // and filter.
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

    /// <summary>
    /// For the global context, the lambda drops any event whose source matches a named context, so
    /// events from a named context are not written again by the global branch. A named context
    /// keeps only events from that source or its dotted children.
    /// </summary>
    private void ConfigureSourceContextFilter(LoggerConfiguration logger, string? contextName)
    {
        if (string.IsNullOrWhiteSpace(contextName))
        {
            logger.Filter.ByExcluding(e => _definedLogContexts.Any(c => Matching.FromSource(c)(e)));
            return;
        }
        
        logger.Filter.ByIncludingOnly(Matching.FromSource(contextName));
    }

    private void ConfigureConsoleSink(LoggerConfiguration logger, LogContextConfiguration context,
        string logLevelSwitchKey, LogLevelSwitchModel defaultSwitch,
        LogLevel? overrideLogLevel, ILogEventEnricher[] enrichers)
    {
        // A missing Console section, or an Enabled value of false or null, skips the sink, and no
        // sink switch or sink sub-logger is created.
        if (context.Console?.Enabled != true)
        {
            return;
        }

        // Either the context-wide switch or a new context:Console switch, depending on whether the
        // Console section sets its own level.
        var levelSwitch = GetOrCreateSinkLevelSwitch(context.Console.LogLevel, logLevelSwitchKey, "Console",
            defaultSwitch, overrideLogLevel);

        logger.WriteTo.Logger(sink =>
        {
            // The switch is checked before the shared console filter, so an event must pass both
            // to reach the wrapped console writer.
            ConfigureSinkWithEnrichers(sink, levelSwitch.LogLevelSwitch, _consoleSink.Filter, enrichers);
            WriteToSinkWithWrapper(sink.WriteTo, wt =>
                wt.Console(
                    outputTemplate: DefaultOutputTemplate,
                    theme: AnsiConsoleTheme.Code));
        });
    }

    private void ConfigureDebugSink(LoggerConfiguration logger, LogContextConfiguration context,
        string logLevelSwitchKey, LogLevelSwitchModel defaultSwitch,
        LogLevel? overrideLogLevel, ILogEventEnricher[] enrichers)
    {
        // Built the same way as the console sink, but it writes to the debugger output with the
        // same template.
        if (context.Debug?.Enabled != true)
        {
            return;
        }

        var levelSwitch = GetOrCreateSinkLevelSwitch(context.Debug.LogLevel, logLevelSwitchKey, "Debug",
            defaultSwitch, overrideLogLevel);

        logger.WriteTo.Logger(sink =>
        {
            ConfigureSinkWithEnrichers(sink, levelSwitch.LogLevelSwitch, _debugSink.Filter, enrichers);
            WriteToSinkWithWrapper(sink.WriteTo, wt =>
                wt.Debug(
                    outputTemplate: DefaultOutputTemplate));
        });
    }

    private void ConfigureFileSink(LoggerConfiguration logger, LogContextConfiguration context,
        string logLevelSwitchKey, LogLevelSwitchModel defaultSwitch,
        LogLevel? overrideLogLevel, ILogEventEnricher[] enrichers)
    {
        if (context.File?.Enabled != true)
        {
            return;
        }

        // Example: with no FileName the sink writes easystorage.log inside the directory chosen by
        // GetLogFilePath.
        var logFile = GetLogFilePath(string.IsNullOrWhiteSpace(context.File.FileName)
            ? "easystorage.log"
            : context.File.FileName);

        var levelSwitch = GetOrCreateSinkLevelSwitch(context.File.LogLevel, logLevelSwitchKey, "File",
            defaultSwitch, overrideLogLevel);

        logger.WriteTo.Logger(sink =>
        {
            ConfigureSinkWithEnrichers(sink, levelSwitch.LogLevelSwitch, _fileSink.Filter, enrichers);
            WriteToSinkWithWrapper(sink.WriteTo, wt =>
                wt.File(logFile, outputTemplate: DefaultOutputTemplate, rollOnFileSizeLimit: true));
        });
    }

    private void ConfigureSeqSink(LoggerConfiguration logger, LogContextConfiguration context,
        string logLevelSwitchKey, LogLevelSwitchModel defaultSwitch,
        LogLevel? overrideLogLevel, ILogEventEnricher[] enrichers)
    {
        if (context.Seq?.Enabled != true)
        {
            return;
        }

        var levelSwitch = GetOrCreateSinkLevelSwitch(context.Seq.LogLevel, logLevelSwitchKey, "Seq",
            defaultSwitch, overrideLogLevel);

        // A blank buffer name leaves bufferBaseFilename null; other names are resolved the same
        // way as file-sink paths.
        var bufferFileName = string.IsNullOrWhiteSpace(context.Seq.BufferFileName)
            ? null
            : GetLogFilePath(context.Seq.BufferFileName);

        logger.WriteTo.Logger(sink =>
        {
            ConfigureSinkWithEnrichers(sink, levelSwitch.LogLevelSwitch, _seqSink.Filter, enrichers);
            WriteToSinkWithWrapper(sink.WriteTo, wt =>
                wt.Seq(serverUrl: context.Seq.ServerUrl, apiKey: context.Seq.ApiKey,
                    bufferBaseFilename: bufferFileName, bufferSizeLimitBytes: SeqBufferSizeLimitBytes));
        });
    }

    private void ConfigureOpenTelemetrySink(LoggerConfiguration logger, LogContextConfiguration context,
        string logLevelSwitchKey, LogLevelSwitchModel defaultSwitch,
        LogLevel? overrideLogLevel, ILogEventEnricher[] enrichers)
    {
        if (context.OpenTelemetry?.Enabled != true)
        {
            return;
        }

        // An enabled OpenTelemetry section without an endpoint adds no sink and creates no sink
        // switch.
        var endpoint = context.OpenTelemetry.Endpoint;
        if (string.IsNullOrWhiteSpace(endpoint))
        {
            return;
        }

        var levelSwitch = GetOrCreateSinkLevelSwitch(context.OpenTelemetry.LogLevel, logLevelSwitchKey, "OpenTelemetry",
            defaultSwitch, overrideLogLevel);

        logger.WriteTo.Logger(sink =>
        {
            ConfigureSinkWithEnrichers(sink, levelSwitch.LogLevelSwitch, _otlpSink.Filter, enrichers);

            // Resolved once per context while the sub-logger is built, not once per event.
            var serviceName = ResolveOtlpServiceName(context);

            WriteToSinkWithWrapper(sink.WriteTo, wt =>
                wt.OpenTelemetry(opts =>
                {
                    opts.Endpoint = endpoint;
                    // The protocol is fixed to gRPC, so the endpoint must accept OTLP over gRPC.
                    opts.Protocol = Serilog.Sinks.OpenTelemetry.OtlpProtocol.Grpc;

                    // Resource attributes identify the emitting service in the OTel backend.
                    // `service.name` is the single most important one — the backend uses it as the primary
                    // filter criterion, so failing to set it causes the events to fall into a generic bucket.
                    foreach (var prop in _loggingOptions.Value.AdditionalLogProperties)
                    {
                        // Null values are skipped. Every other additional property becomes a
                        // resource attribute, which the lines below may overwrite for service.name
                        // and the environment keys.
                        if (prop.Value != null)
                        {
                            opts.ResourceAttributes[prop.Key] = prop.Value;
                        }
                    }

                    // Set after the loop, so the resolved name wins over any additional property
                    // that uses the key service.name.
                    if (!string.IsNullOrWhiteSpace(serviceName))
                    {
                        opts.ResourceAttributes["service.name"] = serviceName;
                    }

                    // Reads the same EnvironmentName entry that the loop above has already copied
                    // under its own key.
                    if (_loggingOptions.Value.AdditionalLogProperties.TryGetValue("EnvironmentName", out var env)
                        && !string.IsNullOrWhiteSpace(env))
                    {
                        // Both names are set because backends vary — Honeycomb/Tempo/Grafana Loki prefer
                        // the semconv 1.20+ key (deployment.environment.name) but earlier tooling and
                        // many dashboards still key off the deprecated deployment.environment. Cheap to
                        // emit both; resources are tiny scalars.
                        opts.ResourceAttributes["deployment.environment"] = env;
                        opts.ResourceAttributes["deployment.environment.name"] = env;
                    }
                }));
        });
    }

    /// <summary>
    /// Resolves the OTel <c>service.name</c> used to identify this app's logs in the OTLP backend.
    /// Precedence: per-context YAML override → the app's <c>ApplicationName</c>. Per-context wins
    /// for cases where one app emits under multiple service identities (e.g. an API host plus a
    /// background worker sharing the same logging config).
    /// </summary>
    private string? ResolveOtlpServiceName(LogContextConfiguration context)
    {
        if (!string.IsNullOrWhiteSpace(context.OpenTelemetry?.ServiceName))
        {
            return context.OpenTelemetry.ServiceName;
        }

        // With no per-context name and no ApplicationName entry this returns null, and
        // service.name stays as the property loop left it, if it was set at all.
        return _loggingOptions.Value.AdditionalLogProperties.TryGetValue("ApplicationName", out var appName)
            ? appName
            : null;
    }

    /// <summary>
    /// Collects the global minimum-level rule for each enabled sink from a context configuration.
    /// These rules use range matching (not exact) to determine if a LogContext's overall minimum 
    /// level is low enough that a global sink should be enabled.
    /// </summary>
    private void CollectSinkGlobalRules(LogContextConfiguration context, LogLevelSwitchModel defaultSwitch,
        LogLevel? overrideLogLevel)
    {
        // Null becomes the empty key, which MatchesGlobalRules treats as matching every source
        // context.
        var contextKey = context.Context ?? string.Empty;

        foreach (var sink in _allSinks)
        {
            // Every sink is visited, so a filter's GlobalRules gains an entry for this context
            // only where that sink is enabled.
            CollectSinkGlobalRule(contextKey, sink.GetLogLevel(context), sink.GetEnabled(context),
                defaultSwitch, overrideLogLevel, sink.GlobalRules);
        }
    }

    private static void CollectSinkGlobalRule(string contextKey, LogLevel? sinkLogLevel, bool sinkEnabled,
        LogLevelSwitchModel defaultSwitch, LogLevel? overrideLogLevel,
        Dictionary<string, LogEventLevel> sinkRules)
    {
        if (!sinkEnabled)
        {
            return;
        }

        // Precedence is override, then the sink's own level, then the context default. Example: a
        // context at Information with its file sink at Debug and no override gives a File rule of
        // Debug for that context.
        var effectiveLevel = overrideLogLevel ?? sinkLogLevel ?? defaultSwitch.LogLevel;
        if (effectiveLevel.HasValue)
        {
            // This writes into the same dictionary the sink's filter was built with, so until the
            // first ChangeLogLevel these rules are live in the filter at once.
            sinkRules[contextKey] = ConvertToSerilogLogLevel(effectiveLevel.Value);
        }
    }

    /// <summary>
    /// Returns the existing switch for inheritance, or creates a sink-specific one when the sink has its own level.
    /// </summary>
    private LogLevelSwitchModel GetOrCreateSinkLevelSwitch(LogLevel? sinkLogLevel, string logLevelSwitchKey,
        string sinkName,
        LogLevelSwitchModel defaultSwitch, LogLevel? overrideLogLevel)
    {
        // With an override active, every sink shares the context switch. Otherwise a sink without
        // its own level inherits that switch, so one ChangeLogLevel on the context moves both.
        if (!sinkLogLevel.HasValue || overrideLogLevel.HasValue)
        {
            return defaultSwitch;
        }

        var sinkSwitch = new LogLevelSwitchModel(
            new LoggingLevelSwitch(ConvertToSerilogLogLevel(sinkLogLevel.Value)),
            sinkLogLevel.Value);
        // Registered under context:sink, so ChangeLogLevel and RecomputeAllSinkSwitches reach it
        // through its context part.
        _loggingLevelSwitches.Add($"{logLevelSwitchKey}:{sinkName}", sinkSwitch);
        return sinkSwitch;
    }

    private static void ConfigureSinkWithEnrichers(LoggerConfiguration sink, LoggingLevelSwitch levelSwitch,
        ILogEventFilter perTenantFilter, ILogEventEnricher[] enrichers)
    {
        // The switch is the cheap first gate; only events at or above its current level reach the
        // per-tenant filter.
        sink.MinimumLevel.ControlledBy(levelSwitch);

        if (perTenantFilter != null)
        {
            sink.Filter.With(perTenantFilter);
        }

        // The caller's enrichers are added after FromLogContext, and every sink gets the same
        // ones.
        sink.Enrich.FromLogContext().Enrich.With(enrichers);
    }

    // Prevents log events to be recursively logged if something unexpected happens during logging (e.g. network issues)
    private static void WriteToSinkWithWrapper(LoggerSinkConfiguration lsc,
        Action<LoggerSinkConfiguration> writeTo)
    {
        // Every sink built in this class goes through this same wrapper, so a change to it affects
        // all five outputs.
        var sinkConfigAction = LoggerSinkConfiguration.Wrap(
            wrapped => new SerilogChangeLogLevelToWarningForLogEventsNotFromEasyStorageWrapper(wrapped),
            writeTo);
        lsc.Sink(sinkConfigAction);
    }

    /// <summary>
    /// Rooted paths pass through unchanged. Relative ones are combined with the directory part of
    /// AppContext.BaseDirectory; since GetDirectoryName keeps everything before the last separator,
    /// a base directory ending in a separator yields that directory itself.
    /// </summary>
    private static string GetLogFilePath(string logFile)
    {
        if (Path.IsPathRooted(logFile))
        {
            return logFile;
        }

        var projectPath = Path.GetDirectoryName(AppContext.BaseDirectory);
        // GetDirectoryName returns null for a root directory. The name is then used as given,
        // relative to the current directory.
        if (projectPath == null)
        {
            return logFile;
        }

        return Path.Combine(projectPath, logFile);
    }

    /// <summary>
    /// Reads only the context-wide switch, so a sink's own level does not show here, but any
    /// lowering by tenant overrides does; an unknown context yields Error.
    /// </summary>
    public LogLevel GetCurrentLogLevel(string? context = null)
    {
        var switchKey = context ?? string.Empty;

        if (!_loggingLevelSwitches.TryGetValue(switchKey, out var logLevelSwitch))
        {
            return LogLevel.Error;
        }

        return ConvertFromSerilogLogLevel(logLevelSwitch.LogLevelSwitch.MinimumLevel);
    }

    /// <summary>
    /// None maps to Fatal, so Fatal events still pass. A value outside these seven throws
    /// SwitchExpressionException, because the switch has no discard arm.
    /// </summary>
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
            LogLevel.None => LogEventLevel.Fatal
        };
    }

    /// <summary>
    /// Fatal comes back as Critical, so a level set as None is later reported as Critical.
    /// </summary>
    private static LogLevel ConvertFromSerilogLogLevel(LogEventLevel logLevel)
    {
        return logLevel switch
        {
            LogEventLevel.Verbose => LogLevel.Trace,
            LogEventLevel.Debug => LogLevel.Debug,
            LogEventLevel.Information => LogLevel.Information,
            LogEventLevel.Warning => LogLevel.Warning,
            LogEventLevel.Error => LogLevel.Error,
            LogEventLevel.Fatal => LogLevel.Critical
        };
    }

    /// <summary>
    /// A null level resets the matching switches to their configured levels and the filters'
    /// matching rules to their collected values; a non-null level is applied to both. Context-wide
    /// and sink-specific switches change together.
    /// </summary>
    public void ChangeLogLevel(LogLevel? logLevel, string? context = null)
    {
        lock (_lock)
        {
            // Example: context Api selects switch keys Api, Api:File and Api.Orders. A null or
            // blank context selects only the global switch and its sink switches, whose keys start
            // with a colon.
            foreach (var kvp in _loggingLevelSwitches.Where(s => IsMatchingContext(ExtractContextKey(s.Key), context)))
            {
                var level = logLevel ?? kvp.Value.LogLevel;
                if (level != null)
                {
                    var newMinimum = ConvertToSerilogLogLevel(level.Value);
                    var lowestOverride = FindLowestApplicableOverrideLevel(ExtractContextKey(kvp.Key), _currentOverrides);
                    if (lowestOverride.HasValue && lowestOverride.Value < newMinimum)
                    {
                        newMinimum = lowestOverride.Value;
                    }
                    kvp.Value.LogLevelSwitch.MinimumLevel = newMinimum;
                }
            }

            // Each filter gets its own sink's collected rules as the source for a reset.
            foreach (var sink in _allSinks)
            {
                sink.Filter.ChangeLogLevel(logLevel, context, sink.GlobalRules);
            }
        }
    }

    /// <summary>
    /// A blank context selects only blank keys; otherwise a non-blank key equal to the context, or
    /// starting with the context followed by a dot, is selected.
    /// </summary>
    private static bool IsMatchingContext(string key, string? context)
    {
        if (string.IsNullOrWhiteSpace(context))
            return string.IsNullOrWhiteSpace(key);

        return !string.IsNullOrWhiteSpace(key)
               && (key == context || key.StartsWith(context + ".", StringComparison.Ordinal));
    }

    /// <summary>
    /// Bundles one output's name, its level and enabled selectors, and the single filter and rule
    /// set that every context branch shares for that output.
    /// </summary>
    private sealed class SinkRegistration
    {
        public string Name { get; }

        /// <summary>Global minimum-level rules per context — used to decide if a LogContext's
        /// overall minimum level is low enough that this sink should be enabled.</summary>
        public Dictionary<string, LogEventLevel> GlobalRules { get; }

        /// <summary>Dynamic filter shared across YAML context branches for this sink.</summary>
        public DynamicContextLogFilter Filter { get; }

        /// <summary>Resolves this sink's per-context LogLevel from a context configuration.</summary>
        public Func<LogContextConfiguration, LogLevel?> GetLogLevel { get; }

        /// <summary>Returns whether this sink is enabled in a context configuration.</summary>
        public Func<LogContextConfiguration, bool> GetEnabled { get; }

        public SinkRegistration(string name,
            Func<LogContextConfiguration, LogLevel?> getLogLevel,
            Func<LogContextConfiguration, bool> getEnabled)
        {
            Name = name;
            GlobalRules = new Dictionary<string, LogEventLevel>();
            // The filter starts with this very GlobalRules instance, so rules collected during
            // initialization reach it without a separate update.
            Filter = new DynamicContextLogFilter(GlobalRules);
            GetLogLevel = getLogLevel;
            GetEnabled = getEnabled;
        }
    }

    /// <summary>
    /// Per-sink gate applied after the level switch. An event passes if any global per-context rule
    /// admits it, or else if its tenant's overrides do. Rule sets are swapped as whole
    /// dictionaries, so readers never see one half-updated.
    /// </summary>
    private class DynamicContextLogFilter : ILogEventFilter
    {
        // Volatile so the IsEnabled hot path can read the current value without taking a lock,
        // while writes still happen under _updateLock — replaced wholesale rather than mutated in-place.
        private volatile Dictionary<string, LogEventLevel> _globalRules;

        // Only written under _updateLock.
        private Dictionary<string, Dictionary<string, LogEventLevel>> _perTenantOverrides = new();
        /// <summary>
        /// Starts empty, so host lookups return null until a mapping arrives.
        /// </summary>
        private Dictionary<string, string> _hostnameToTenantName = new();

        private readonly object _updateLock = new();

        public DynamicContextLogFilter(Dictionary<string, LogEventLevel>? globalRules = null)
        {
            _globalRules = globalRules ?? new Dictionary<string, LogEventLevel>();
        }

        public void ChangeLogLevel(LogLevel? logLevel, string? context, Dictionary<string, LogEventLevel> configuredRules)
        {
            lock (_updateLock)
            {
                // Copies the current rules so the live dictionary is never changed while IsEnabled
                // may be enumerating it.
                var updatedRules = new Dictionary<string, LogEventLevel>(_globalRules);
                // Only contexts configured for this sink are touched. With a null level, each one
                // gets back its collected value, for example Api returns to Debug after a
                // temporary Warning.
                foreach (var configuredRule in configuredRules.Where(r => IsMatchingContext(r.Key, context)))
                {
                    updatedRules[configuredRule.Key] = logLevel.HasValue
                        ? ConvertToSerilogLogLevel(logLevel.Value)
                        : configuredRule.Value;
                }
                // Published in one volatile write; from here on, _globalRules and configuredRules
                // are different objects, and configuredRules keeps the collected values.
                _globalRules = updatedRules;
            }
        }

        public void UpdateOverrides(Dictionary<string, Dictionary<string, LogEventLevel>> perTenantOverrides,
            Dictionary<string, string>? hostnameToTenantName)
        {
            lock (_updateLock)
            {
                // A null mapping keeps the previous one, while the overrides are always replaced.
                // Both are stored as given, so later changes the caller makes to them are seen
                // here.
                _hostnameToTenantName = hostnameToTenantName ?? _hostnameToTenantName;
                _perTenantOverrides = perTenantOverrides;
            }
        }

        public bool IsEnabled(LogEvent logEvent)
        {
            var sourceContext = GetSourceContext(logEvent);

            // Global rules are checked first and need no tenant; an empty rule set falls straight
            // through to the tenant overrides.
            if (_globalRules.Count > 0 && MatchesGlobalRules(logEvent, sourceContext))
            {
                return true;
            }

            // Read once into a local, so the rest of the check uses one dictionary even if
            // UpdateOverrides swaps it meanwhile.
            var overrides = _perTenantOverrides;
            if (overrides.Count == 0)
            {
                return false;
            }

            // Without a TenantName property or a mapped Host, tenant overrides cannot apply, and
            // the event is dropped.
            var tenantName = GetTenantName(logEvent);
            if (tenantName == null)
            {
                return false;
            }

            return overrides.TryGetValue(tenantName, out var contextOverrides) &&
                   MatchesContextOverrides(logEvent, sourceContext, contextOverrides);
        }

        private bool MatchesGlobalRules(LogEvent logEvent, string? sourceContext)
        {
            // Any single matching rule admits the event. The empty context matches any event at or
            // above its level whose source no named rule covers, even one with no source context.
            foreach (var (context, level) in _globalRules)
            {
                if (string.IsNullOrEmpty(context))
                {
                    if (logEvent.Level < level || IsCoveredByNamedRule(sourceContext)) continue;
                    return true;
                }

                if (sourceContext == null) continue;

                // Example: a rule for Api at Warning admits Warning events from Api and Api.Orders
                // but not from ApiX, since a child must follow a dot.
                if ((sourceContext == context || sourceContext.StartsWith(context + ".", StringComparison.Ordinal))
                    && logEvent.Level >= level)
                {
                    return true;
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
            // Only a string scalar counts. A missing property or any other value shape gives null,
            // which then matches only empty-context rules.
            return logEvent.Properties.TryGetValue(Constants.SourceContextPropertyName, out var p)
                && p is ScalarValue { Value: string s }
                    ? s : null;
        }

        private string? GetTenantName(LogEvent logEvent)
        {
            // An explicit TenantName property takes precedence over the Host lookup.
            if (logEvent.Properties.TryGetValue(TenantNamePropertyName, out var p) &&
                p is ScalarValue { Value: string s })
            {
                return s;
            }

            return ResolveTenantFromHost(logEvent);
        }

        /// <summary>
        /// Resolves the tenant name from the HTTP <c>Host</c> header when no explicit
        /// <c>TenantName</c> property is on the log event. This covers logs emitted during the
        /// early <c>TenantMiddleware</c> pipeline (e.g. resolving suffix-based tenants like
        /// <c>tenantA-release</c>) that occur before <c>EasyStoragePortalService</c> stamps the
        /// tenant name. The hostname-to-tenant mapping is populated by
        /// <c>InitializeLogLevelService</c> when log level rows are loaded.
        /// </summary>
        private string? ResolveTenantFromHost(LogEvent logEvent)
        {
            if (!logEvent.Properties.TryGetValue("Host", out var p)
                || p is not ScalarValue { Value: string host })
            {
                return null;
            }

            // Local copy, so both lookups below use one mapping even if UpdateOverrides replaces
            // it.
            var mapping = _hostnameToTenantName;
            if (mapping.Count == 0)
            {
                return null;
            }

            // The host is lowercased before the lookup, so the mapping must hold lowercase keys
            // unless its comparer ignores case.
            var lower = host.ToLowerInvariant();
            if (mapping.TryGetValue(lower, out var tenant))
            {
                return tenant;
            }

            // Strip a trailing port if present (e.g. "host:5001" → "host").
            var lastColon = lower.LastIndexOf(':');
            // lastColon > 0 skips a value that starts with a colon, which would leave nothing
            // before it. For example, a host ending in :8443 is tried whole first, then without
            // the port.
            if (lastColon > 0)
            {
                var stripped = lower.Substring(0, lastColon);
                if (mapping.TryGetValue(stripped, out tenant))
                {
                    return tenant;
                }
            }

            return null;
        }

        /// <summary>
        /// Same matching as MatchesGlobalRules, applied to one tenant's rules; if no rule matches,
        /// the event is dropped.
        /// </summary>
        private static bool MatchesContextOverrides(LogEvent logEvent, string? sourceContext,
            Dictionary<string, LogEventLevel> contextOverrides)
        {
            foreach (var (context, level) in contextOverrides)
            {
                if (string.IsNullOrEmpty(context))
                {
                    if (logEvent.Level < level) continue;
                    return true;
                }

                if (sourceContext == null) continue;

                if ((sourceContext == context || sourceContext.StartsWith(context + ".", StringComparison.Ordinal))
                    && logEvent.Level >= level)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
