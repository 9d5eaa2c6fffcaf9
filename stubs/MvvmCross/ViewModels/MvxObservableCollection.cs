// Stand-in for MvvmCross (not served here): an ObservableCollection with range operations that raise one notification.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace MvvmCross.ViewModels;

public class MvxObservableCollection<T> : ObservableCollection<T>
{
    public MvxObservableCollection()
    {
    }

    public MvxObservableCollection(IEnumerable<T> items) : base(items)
    {
    }

    /// <summary>Appends the items and raises one Add notification carrying all of them.</summary>
    public void AddRange(IEnumerable<T> items)
    {
        ArgumentNullException.ThrowIfNull(items);
        var added = items.ToList();
        if (added.Count == 0)
            return;

        CheckReentrancy();
        var startIndex = Count;
        foreach (var item in added)
            Items.Add(item);

        RaiseCountAndIndexerChanged();
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added, startIndex));
    }

    /// <summary>Replaces the whole content and raises one Reset notification.</summary>
    public void ReplaceWith(IEnumerable<T> items)
    {
        ArgumentNullException.ThrowIfNull(items);
        var replacement = items.ToList();

        CheckReentrancy();
        Items.Clear();
        foreach (var item in replacement)
            Items.Add(item);

        RaiseCountAndIndexerChanged();
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    private void RaiseCountAndIndexerChanged()
    {
        OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
        OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
    }
}
