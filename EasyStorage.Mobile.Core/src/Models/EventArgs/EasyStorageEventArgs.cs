/*
 * Generic event args carrying one read-only argument set at construction.
 */
namespace EasyStorage.Mobile.Core.Models.EventArgs;

public class EasyStorageEventArgs<T> : System.EventArgs
{
    public T Argument { get; }

    public EasyStorageEventArgs(T argument)
    {
        Argument = argument;
    }
}
