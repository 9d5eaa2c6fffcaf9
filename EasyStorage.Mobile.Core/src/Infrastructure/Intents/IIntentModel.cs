/*
 * Declares a read-only view of an intent: its action and its string extras looked up by key,
 * either of which may be null.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Intents;

public interface IIntentModel
{
    string? Action { get; }
    string? GetExtraString(string key);
}
