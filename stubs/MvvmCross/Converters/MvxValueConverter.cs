// Stand-in for MvvmCross (not served here): the typed value converter base that 002's converters derive from.
using System.Globalization;

namespace MvvmCross.Converters;

public interface IMvxValueConverter
{
    object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture);

    object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture);
}

/// <summary>Casts the value (null becomes default) and calls the typed override; a direction not overridden throws.</summary>
public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
{
    object? IMvxValueConverter.Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        => Convert(value is null ? default! : (TFrom)value, targetType, parameter!, culture);

    object? IMvxValueConverter.ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        => ConvertBack(value is null ? default! : (TTo)value, targetType, parameter!, culture);

    protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException($"{GetType().Name} does not convert to {typeof(TTo).Name}.");

    protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException($"{GetType().Name} does not convert back to {typeof(TFrom).Name}.");
}
