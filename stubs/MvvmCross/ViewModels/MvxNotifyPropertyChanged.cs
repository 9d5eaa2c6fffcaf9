// Stand-in for MvvmCross (not served here): property change notification with SetProperty/RaisePropertyChanged.
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace MvvmCross.ViewModels;

public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>Stores the value and raises PropertyChanged when it differs; returns whether it changed.</summary>
    protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string? propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(storage, value))
            return false;

        storage = value;
        RaisePropertyChanged(propertyName);
        return true;
    }

    /// <summary>As the other overload, then runs <paramref name="afterChange"/> when the value changed.</summary>
    protected virtual bool SetProperty<T>(ref T storage, T value, Action afterChange, [CallerMemberName] string? propertyName = null)
    {
        if (!SetProperty(ref storage, value, propertyName))
            return false;

        afterChange?.Invoke();
        return true;
    }

    /// <summary>Raises PropertyChanged on the calling thread; the task is complete when it returns.</summary>
    public Task RaisePropertyChanged([CallerMemberName] string? whichProperty = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(whichProperty));
        return Task.CompletedTask;
    }

    public Task RaisePropertyChanged<T>(Expression<Func<T>> property)
    {
        var body = property.Body is UnaryExpression { NodeType: ExpressionType.Convert } convert ? convert.Operand : property.Body;
        if (body is not MemberExpression member)
            throw new ArgumentException("The expression must name a property, as in () => Name.", nameof(property));

        return RaisePropertyChanged(member.Member.Name);
    }
}
