/*
 * Declares fluent image loading: LoadFromUrl yields an IBitmapImage whose scaling calls and
 * LoadInto return the builder for chaining. Target views are passed as plain objects.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.ImageLoading;

public interface IBitmapImage
{
    IBitmapImage CenterInside();
    IBitmapImage CenterCrop();
    IBitmapImage LoadInto(object view);
}

public interface ISvgImage
{
    ISvgImage LoadInto(object view);
}

public enum ImageTypeSource
{
    Drawable,
    Svg
}

public interface IImageLoading
{
    IBitmapImage LoadFromUrl(string url);
}
