/*
 * Event args carrying a page number, set through the property after construction.
 */
namespace EasyStorage.Mobile.Core.Models.EventArgs;

public class PageNumberSetEventArgs : System.EventArgs
{
    public int Page { get; set; }

    public PageNumberSetEventArgs() { }
}
