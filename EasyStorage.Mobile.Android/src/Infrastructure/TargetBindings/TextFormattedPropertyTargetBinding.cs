/*
 * One-way binding that shows formatted text in a TextView by turning a TextFormatted value into a
 * spannable string built against that view.
 */
using System;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Widget;
using EasyStorage.Mobile.Core.Infrastructure.FormattedText;
using MvvmCross;
using MvvmCross.Platforms.Android.Binding.Target;

namespace EasyStorage.Mobile.Android.Infrastructure.TargetBindings
{
    public class TextFormattedPropertyTargetBinding : MvxAndroidTargetBinding
    {
        private readonly object _target;

        public override Type TargetValueType => typeof(ITextFormatted);
        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;

        public TextFormattedPropertyTargetBinding(object target) : base(target)
        {
            _target = target;
        }

        protected override void SetValueImpl(object target, object value)
        {
            var textView = _target as TextView;
            if (textView != null)
            {
                // Only the TextFormatted class is handled. Other ITextFormatted values, and null,
                // leave the text as it was.
                var textFormatted = value as FormattedText.TextFormatted;
                if (textFormatted != null)
                {
                    // Clearing the transformation method lets the view show the spans as built,
                    // instead of a transformed copy of the text.
                    textView.TransformationMethod = null;
                    textView.TextFormatted = textFormatted.ToSpannableString(textView);
                }
            }
        }
    }
}
