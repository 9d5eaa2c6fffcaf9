/*
 * Lays out a number field between decrease and increase buttons and keeps the field's keyboard in
 * step with whether negative values are allowed. ParseAttributes reads the button size and the
 * minimum-size flag into fields, and FindAndConfigureControls uses them to build RelativeLayout
 * parameters, so those fields must be read before the views are set up; unread, the buttons would
 * get 0 px. Value, AllowLowerThanZero and TextColor live only in the view model, and each is
 * registered for two-way binding with its change event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Modules.Other.EasyStorageTextInput;
using EasyStorage.Mobile.Core.Modules.Other.HorizontalNumberPickerControlView.ViewModels;
using _Microsoft.Android.Resource.Designer;
using EasyStorage.Mobile.Android.Infrastructure.BaseControl;

namespace EasyStorage.Mobile.Android.Modules.Other.HorizontalNumberPickerControlView;

public class HorizontalNumberPickerControl : BaseBindableControl<HorizontalNumberPickerViewModel>
{
    public HorizontalNumberPickerControl(Context context, IAttributeSet attrs) : base(context, attrs, Resource.Layout.EasyStorageHorizontalNumberPickerControlLayout)
    {
    }

    private EasyStorageTextInput.EasyStorageTextInput _horizontalNumberPickerText;
    private ImageButton _decreaseButton;
    private ImageButton _increaseButton;
    private int _imageButtonsSize;
    private bool _textBoxMinimumSize;

    protected override void FindAndConfigureControls()
    {
        _horizontalNumberPickerText = FindViewById<EasyStorageTextInput.EasyStorageTextInput>(Resource.Id.EasyStorageHorizontalNumberPickerControlTextInput);
        _decreaseButton = FindViewById<ImageButton>(Resource.Id.EasyStorageHorizontalNumberPickerControlDecreaseButton);
        _increaseButton = FindViewById<ImageButton>(Resource.Id.EasyStorageHorizontalNumberPickerControlIncreaseButton);

        RelativeLayout.LayoutParams textBoxLayoutParams = null;

        if (_horizontalNumberPickerText != null)
        {
            // GetDimension returns a float and the cast truncates, so 120.7 px becomes 120 px.
            // This fixed width is used only when the minimum-size flag is off; otherwise the field
            // wraps its content.
            var textBoxSize = (int)Resources.GetDimension(Resource.Dimension.textBoxDefaultSize);
            textBoxLayoutParams = new RelativeLayout.LayoutParams(_textBoxMinimumSize ? LayoutParams.WrapContent : textBoxSize, LayoutParams.WrapContent);
            // The field sits right of the decrease button and the increase button sits right of
            // the field, which forms the left-to-right row, so both ids must keep matching the
            // layout.
            textBoxLayoutParams.AddRule(LayoutRules.RightOf, Resource.Id.EasyStorageHorizontalNumberPickerControlDecreaseButton);

            if (_textBoxMinimumSize)
            {
                // Vertical centring is added only in wrap-content mode.
                textBoxLayoutParams.AddRule(LayoutRules.CenterVertical);
            }

            _horizontalNumberPickerText.LayoutParameters = textBoxLayoutParams;
        }

        RelativeLayout.LayoutParams decreaseButtonLayoutParams = null;

        if (_decreaseButton != null)
        {
            // Both buttons are square, sized from the parsed attribute.
            decreaseButtonLayoutParams = new RelativeLayout.LayoutParams(_imageButtonsSize, _imageButtonsSize);
            decreaseButtonLayoutParams.AddRule(LayoutRules.CenterVertical);

            _decreaseButton.LayoutParameters = decreaseButtonLayoutParams;
        }

        if (_increaseButton != null)
        {
            var increaseButtonLayoutParams = new RelativeLayout.LayoutParams(_imageButtonsSize, _imageButtonsSize);
            increaseButtonLayoutParams.AddRule(LayoutRules.RightOf, Resource.Id.EasyStorageHorizontalNumberPickerControlTextInput);
            increaseButtonLayoutParams.AddRule(LayoutRules.CenterVertical);

            _increaseButton.LayoutParameters = increaseButtonLayoutParams;
        }

        // Applied here as well as on later changes, so the first keyboard shown matches the
        // current AllowLowerThanZero value.
        ConfigureEditTextTypeDependingIfLowerThanZeroValuesAreEnabled();
    }

    protected override void ParseAttributes(Context context, IAttributeSet attrs)
    {
        var attributeArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.HorizontalNumberPickerControl);

        try
        {
            // Indexes 0 and 1 are positions in the styleable array. If the attribute is absent,
            // the buttons default to 40 dp converted to pixels.
            _imageButtonsSize = attributeArray.GetDimensionPixelSize(
                0,
                40.DpToPx());

            _textBoxMinimumSize = attributeArray.GetBoolean(
                1,
                false);
        }
        finally
        {
            // Recycle runs in finally, so the typed array is released even if a read throws.
            attributeArray.Recycle();
        }
    }

    protected override List<TwoWayBindingPropertyChangedConfigurationModel> ConfigureExternalPropertyChangedBindings()
    {
        var count = 3;
        List<TwoWayBindingPropertyChangedConfigurationModel> _bindableProperties =
            new(count);
        // SetCount makes the list hold three default entries, so the span below has length 3.
        // Without it the span would be empty and the first index write would throw.
        CollectionsMarshal.SetCount(_bindableProperties, count);

        Span<TwoWayBindingPropertyChangedConfigurationModel> valueSpan =
            CollectionsMarshal.AsSpan(_bindableProperties);

        int index = 0;

        valueSpan[index] =
            new TwoWayBindingPropertyChangedConfigurationModel(nameof(Value), () => ValueChanged, false);
        index++;

        valueSpan[index] =
            new TwoWayBindingPropertyChangedConfigurationModel(nameof(AllowLowerThanZero), () => AllowLowerThanZeroChanged, false);
        index++;

        valueSpan[index] =
            new TwoWayBindingPropertyChangedConfigurationModel(nameof(TextColor), () => TextColorChanged, false);

        return _bindableProperties;
    }

    protected override View GetViewToFocusWhenFocusRequested()
    {
        return _horizontalNumberPickerText;
    }

    protected override void OnPropertyChangedObsoleteInFuture(object sender, PropertyChangedEventArgs e)
    {
        // Only AllowLowerThanZero reacts here; every other property name is ignored.
        switch (e.PropertyName)
        {
            case nameof(AllowLowerThanZero):
                ConfigureEditTextTypeDependingIfLowerThanZeroValuesAreEnabled();
                break;
        }
    }

    private void ConfigureEditTextTypeDependingIfLowerThanZeroValuesAreEnabled()
    {
        if (_horizontalNumberPickerText != null)
        {
            // NumberFlagSigned lets the numeric keyboard offer a minus sign, while ClassNumber
            // alone allows only unsigned digits.
            if (AllowLowerThanZero)
            {
                _horizontalNumberPickerText.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagSigned;   
            }
            else
            {
                _horizontalNumberPickerText.InputType = InputTypes.ClassNumber;
            }
        }
    }

    #region Properties

    public bool AllowLowerThanZero
    {
        // There is no backing field, so ViewModel must be set before any of these accessors run.
        get => ViewModel.AllowLowerThanZero;
        set => ViewModel.AllowLowerThanZero = value;
    }

    public event EventHandler AllowLowerThanZeroChanged;

    public int? Value
    {
        get => ViewModel.Value;
        set => ViewModel.Value = value;
    }

    public event EventHandler ValueChanged;
    
    public Color TextColor
    {
        get => ViewModel.TextColor;
        set => ViewModel.TextColor = value;
    }

    public event EventHandler TextColorChanged;

    #endregion
}
