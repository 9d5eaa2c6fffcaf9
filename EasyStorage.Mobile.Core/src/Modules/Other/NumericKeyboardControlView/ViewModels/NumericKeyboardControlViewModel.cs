/*
 * Builds an integer from keypad presses. Each digit string is appended to the current value's
 * decimal text and reparsed: 12 and "3" give 123, -5 and "7" give -57, 0 and "5" give 5. "-" flips
 * the sign of a non-zero value. Input that does not parse leaves the value unchanged, including
 * overflow such as 214748364 followed by "8".
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using MvvmCross.Commands;

namespace EasyStorage.Mobile.Core.Modules.Other.NumericKeyboardControlView.ViewModels;

public class NumericKeyboardControlViewModel : BaseViewModel
{
    private int _value;
    private IMvxCommand _clearCommand;
    private IMvxCommand _setValueCommand;

    public void ClearControl()
    {
        Value = 0;
    }

    public void SetControlValue(string value)
    {
        if (value == "-")
        {
            // Zero has no sign to flip, so "-" on 0 does nothing.
            if (Value != 0)
            {
                Value = -Value;
            }
            return;
        }
        var result = int.TryParse($"{Value}{value}", out int res);
        if (result)
        {
            Value = res;
        }
    }

    public NumericKeyboardControlViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService) { }

    public int Value
    {
        get { return _value; }
        set
        {
            SetProperty(ref _value, value);
        }
    }

    public IMvxCommand Clear => _clearCommand = new MvxCommand(ClearControl);
    public IMvxCommand SetValue => _setValueCommand = new MvxCommand<string>(SetControlValue);
}
