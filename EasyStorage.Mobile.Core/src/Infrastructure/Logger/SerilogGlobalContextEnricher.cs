/*
 * Serilog enricher that attaches shared context to every log event. It adds the properties from
 * the global-state scope provider and snapshots of the recent requests, navigations and events.
 * For events with an exception, it also adds a compact location of the throwing frame. Services
 * are resolved from the MvvmCross container on each call, and any failure is swallowed, so
 * enrichment never stops an event from being written.
 */
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using MvvmCross;
using Serilog.Core;
using Serilog.Events;
using System;
using System.Diagnostics;
using System.Text.Json;

namespace EasyStorage.Mobile.Core.Infrastructure.Logger;

public class SerilogGlobalContextEnricher : ILogEventEnricher
{
    public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
    {
        try
        {
            ILoggerContextGlobalScopeProvider? handler = Mvx.IoCProvider.Resolve<IGlobalStateService>().LoggerContextGlobalScopeProvider;
            LoggerLastUserActionsService? lastUserActionsHandler = Mvx.IoCProvider.Resolve<LoggerLastUserActionsService>();

            if (handler != null)
            {
                foreach (LoggerContextProperty loggerProperty in handler.GetAllProperties())
                {
                    // AddPropertyIfAbsent leaves a property already set on the event untouched, so
                    // values written at the call site win over the global ones.
                    logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty(loggerProperty.Name, loggerProperty.Value));
                }
            }

            if (lastUserActionsHandler != null)
            {
                // destructureObjects captures the Item lists as structured values rather than as
                // their ToString text.
                logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty("MobileLastRequests", lastUserActionsHandler.GetRequests(), destructureObjects: true));
                logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty("MobileLastNavigations", lastUserActionsHandler.GetNavigations(), destructureObjects: true));
                logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty("MobileLastEvents", lastUserActionsHandler.GetEvents(), destructureObjects: true));
            }

            if (logEvent.Exception != null)
            {
                // Frame 0 of the exception's trace is the method where it was thrown; the assembly
                // name, metadata token and IL offset identify that spot as assembly_token_offset
                // without needing file or line information.
                StackFrame? firstFrame = new StackTrace(logEvent.Exception, true).GetFrame(0);

                if (firstFrame != null)
                {
                    System.Reflection.MethodBase? methodInfo = firstFrame.GetMethod();

                    if (methodInfo != null)
                    {
                        System.Reflection.Assembly? assemblyInfo = methodInfo.Module.Assembly;
                        string assemblyName = assemblyInfo.GetName().Name;
                        int methodMetadata = methodInfo.MetadataToken;
                        int methodIlOffset = firstFrame.GetILOffset();

                        logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty("MobileExceptionFrame", $"{assemblyName}_{methodMetadata}_{methodIlOffset}"));
                    }
                }
            }
        }
        catch
        {
        }
    }
}
