/*
 * One-way binding that applies an Android Color value as the background color of any View.
 */
using System;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.Target;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Infrastructure.TargetBindings
{
    public class ViewBackgroundColorBinding : MvxAndroidTargetBinding
    {
        private readonly object _target;
        public override Type TargetValueType => typeof(global::Android.Graphics.Color);
        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;

        public ViewBackgroundColorBinding(object target) : base(target)
        {
            _target = target;
        }

        protected override void SetValueImpl(object target, object value)
        {
            // The stored target is checked, not the target argument. A value that is not a Color,
            // including null, or a target that is not a View changes nothing.
            if (_target is global::Android.Views.View v && value is global::Android.Graphics.Color color)
                v.SetBackgroundColor(color);
        }
    }
}
