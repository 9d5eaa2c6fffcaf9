/*
 * One-way MvvmCross binding that sets an ImageView's image from an int Android resource id.
 */
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.Target;
using System;

namespace EasyStorage.Mobile.Android.Infrastructure.TargetBindings
{
    public class ImageViewDrawableTargetBinding : MvxAndroidTargetBinding
    {
        private readonly object _target;
        public override System.Type TargetValueType => typeof(int);
        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;

        public ImageViewDrawableTargetBinding(object target) : base(target)
        {
            _target = target;
        }

        protected override void SetValueImpl(object target, object value)
        {
            // The target stored at construction is checked. Non-int values, including null, and
            // non-ImageView targets leave the current image unchanged.
            if (_target is ImageView image && value is int)
            {
                var drawableId = (int)value;
                image.SetImageResource(drawableId);
            }
        }
    }
}
