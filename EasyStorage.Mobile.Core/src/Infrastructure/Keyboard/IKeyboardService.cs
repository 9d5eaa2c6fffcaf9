/*
 * Declares one call that hides the on-screen keyboard.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Keyboard;

public interface IKeyboardService
{
    void HideKeyboard();
}
