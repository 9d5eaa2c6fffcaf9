/*
 * Settings class holding one boolean debugging flag, which defaults to false.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Settings {
    public class DebuggingOptions {
        public bool HighlightCurrentlyFocusedControl {
            get;
            set;
        }
    }
}
