/*
 * Loads images into Android ImageViews for shared code. URLs go through Glide with disk caching
 * turned off, and SVG markup is rendered with Svg.Skia into a bitmap of the requested dp size.
 * Both image types are chainable, and nothing is loaded until LoadInto is called.
 */
using Android.Content;
using Android.Widget;
using Bumptech.Glide;
using Bumptech.Glide.Load.Engine;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ImageLoading;
using SkiaSharp.Views.Android;
using Svg.Skia;
using System.IO;
using System.Text;

namespace EasyStorage.Mobile.Android.Infrastructure.ImageLoading;

public class ImageLoading : IImageLoading
{
    private Context se;

    public ImageLoading(Context viewContext)
    {
        se = viewContext;
    }

    public IBitmapImage LoadFromUrl(string url)
    {
        return new BitmapImage(Glide.With(se).Load(url));
    }

    public ISvgImage LoadFromSvg(ImageTypeSvg imageTypeSvg)
    {
        // The dp sizes become pixels here, using the current display density, before the SVG is
        // rendered.
        return new SvgImage(imageTypeSvg.WidthDp.DpToPx(), imageTypeSvg.HeightDp.DpToPx(), imageTypeSvg.Svg);
    }

    private class BitmapImage : IBitmapImage
    {
        private RequestBuilder _builder;

        protected internal BitmapImage(RequestBuilder builder)
        {
            _builder = builder.SetDiskCacheStrategy(DiskCacheStrategy.None);
        }

        public IBitmapImage CenterInside()
        {
            // Glide returns the configured builder, so it is stored back before the next option or
            // before LoadInto.
            _builder = _builder.CenterInside();
            return this;
        }

        public IBitmapImage CenterCrop()
        {
            _builder = _builder.CenterCrop();
            return this;
        }

        public IBitmapImage LoadInto(object view)
        {
            // This call starts the Glide request for the view.
            _builder.Into(view as ImageView);
            return this;
        }
    }

    private class SvgImage : ISvgImage
    {
        private int _imageWidth;
        private int _imageHeight;
        private string _decodedString;
        
        public SvgImage(int width, int height, string decodedString)
        {
            _imageWidth = width;
            _imageHeight = height;
            _decodedString = decodedString;
        }

        public ISvgImage LoadInto(object view)
        {
            using SKSvg svg = new SKSvg();

            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(_decodedString)))
            {
                svg.Load(stream);
            }

            // Without a parsed picture, the view is left unchanged.
            if (svg.Picture != null)
            {
                // The scales map the SVG's own bounds to the target pixel size: a drawing 24 units
                // wide at 48 dp and density 2 gives 96 px and a scale of 4.
                float scaleX = _imageWidth / svg.Picture.CullRect.Width;
                float scaleY = _imageHeight / svg.Picture.CullRect.Height;

                using var bitmap = svg.Picture.ToBitmap(SkiaSharp.SKColor.Empty, scaleX, scaleY, SkiaSharp.SKColorType.Rgba8888, SkiaSharp.SKAlphaType.Premul, SkiaSharp.SKColorSpace.CreateSrgb());

                (view as ImageView)?.SetImageBitmap(bitmap.ToBitmap());
            }

            return this;
        }
    }
}
