/*
 * Holds logger context property names. Through nameof, each constant's value equals its own
 * identifier.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Logger;

public static class LoggerContextPropertyNames
{
    public const string HistoricalExitReasons = nameof(HistoricalExitReasons);
}
