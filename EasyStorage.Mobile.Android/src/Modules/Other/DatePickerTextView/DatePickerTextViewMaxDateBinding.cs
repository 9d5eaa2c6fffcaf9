/*
 * Lets MvvmCross push a nullable date from the view model into a DatePickerTextView's MaxDate, one
 * way only, because this binding never reads the value back.
 */
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target;

namespace EasyStorage.Mobile.Android.Modules.Other.DatePickerTextView
{
    public class DatePickerTextViewMaxDateBinding : MvxTargetBinding<EasyStorage.Mobile.Android.Modules.Other.DatePickerTextView.DatePickerTextView, DateTime?>
    {
        public DatePickerTextViewMaxDateBinding(EasyStorage.Mobile.Android.Modules.Other.DatePickerTextView.DatePickerTextView target) 
            : base(target)
        { }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
        /// <summary>
        /// A null value is passed through to MaxDate unchanged.
        /// </summary>
        protected override void SetValue(DateTime? value) => base.Target.MaxDate = value;
    }
}
