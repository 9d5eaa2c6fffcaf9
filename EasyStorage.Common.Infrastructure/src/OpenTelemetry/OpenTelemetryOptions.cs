/*
 * Settings holding a service name, an endpoint and switches for tracing and metrics.
 */
namespace EasyStorage.Common.Infrastructure.OpenTelemetry;

public class OpenTelemetryOptions
{
    public string ServiceName { get; set; }
    public string Endpoint { get; set; }
    public bool EnableTracing { get; set; }
    public bool EnableMetrics { get; set; }
}
