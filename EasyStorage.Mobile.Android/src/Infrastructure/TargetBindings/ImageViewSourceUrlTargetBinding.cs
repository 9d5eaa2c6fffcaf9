/*
 * One-way binding that loads an image from a URL string into an ImageView through ImageLoading,
 * with no scaling option applied.
 */
using System;
using Android.Graphics.Drawables;
using Android.Widget;
using EasyStorage.Mobile.Android.Infrastructure.ImageLoading;
using MvvmCross.Platforms.Android.Binding.Target;

namespace EasyStorage.Mobile.Android.Infrastructure.TargetBindings
{
    public class ImageViewSourceUrlTargetBinding : MvxAndroidTargetBinding
    {
        private readonly object _target;
        public override Type TargetValueType => typeof(string);
        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;


        public ImageViewSourceUrlTargetBinding(object target) : base(target)
        {
            _target = target;
        }

        protected override void SetValueImpl(object target, object value)
        {
            var image = _target as ImageView;
            if (image != null)
            {
                var imageUrl = value as string;
                // Null, empty or whitespace URLs are skipped, so the view keeps its previous
                // image. Each valid value creates a new loader on the view's context.
                if (!string.IsNullOrWhiteSpace(imageUrl))
                {
                    ImageLoading.ImageLoading imageLoading = new ImageLoading.ImageLoading(image.Context);
                    imageLoading.LoadFromUrl(imageUrl).LoadInto(image);
                }
            }
        }
    }
}
