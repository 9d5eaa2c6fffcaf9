/*
 * One-way binding that applies an Android Color value to a TextView's text color.
 */
using System;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.Target;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Infrastructure.TargetBindings
{
    public class TextViewTextColorBinding : MvxAndroidTargetBinding
    {
        private readonly object _target;
        public override Type TargetValueType => typeof(global::Android.Graphics.Color);
        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;

        public TextViewTextColorBinding(object target) : base(target)
        {
            _target = target;
        }

        protected override void SetValueImpl(object target, object value)
        {
            // The stored target is checked, not the target argument. Any other value type,
            // including null, or a non-TextView target changes nothing.
            if (_target is TextView txt && value is global::Android.Graphics.Color color)
                txt.SetTextColor(color);
        }
    }
}
