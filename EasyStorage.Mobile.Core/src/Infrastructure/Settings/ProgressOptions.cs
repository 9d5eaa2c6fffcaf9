/*
 * Settings holder with one settable integer timeout for delaying progress display.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Settings
{
    public class ProgressOptions
    {
        public int TimeoutBeforeShowProgress { get; set; }
    }
}
