/*
 * One-way binding that puts an ImageType value into an ImageView, choosing the path by its
 * ImageTypeSource. Drawable sources go in as a resource id, and Svg sources go through the
 * ImageLoading pipeline.
 */
using System;
using Android.Graphics.Drawables;
using Android.Widget;
using EasyStorage.Mobile.Android.Infrastructure.ImageLoading;
using EasyStorage.Mobile.Core.Infrastructure.ImageLoading;
using MvvmCross.Platforms.Android.Binding.Target;

namespace EasyStorage.Mobile.Android.Infrastructure.TargetBindings
{
    public class ImageViewSourceDynamicImageTypeTargetBinding : MvxAndroidTargetBinding
    {
        private readonly object _target;

        public ImageViewSourceDynamicImageTypeTargetBinding(object target) : base(target)
        {
            _target = target;
        }

        public override Type TargetValueType => typeof(ImageType);
        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;

        protected override void SetValueImpl(object target, object value)
        {
            if (_target is ImageView imageView)
            {
                if (value is ImageType imageType)
                {
                    // Any other source, a null value or a non-ImageType value leaves the previous
                    // image in place.
                    switch (imageType.ImageTypeSource)
                    {
                        case ImageTypeSource.Drawable:
                            var drawable = imageType as ImageTypeDrawable;
                            imageView.SetImageResource(drawable.DrawableId);
                            break;
                        case ImageTypeSource.Svg:
                            var svg = imageType as ImageTypeSvg;
                            // A new loader bound to the view's context is built on every value
                            // change and loads the SVG into the view.
                            var imageLoading = new ImageLoading.ImageLoading(imageView.Context);
                            imageLoading.LoadFromSvg(svg).LoadInto(imageView);
                            break;
                    }
                }
            }
        }
    }
}
