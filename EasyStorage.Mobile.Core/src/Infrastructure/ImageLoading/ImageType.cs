/*
 * Describes an image to load from one of two sources, which each subclass passes to the base: a
 * drawable resource id, or SVG markup whose width and height in dp are set after construction.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.ImageLoading;

public abstract class ImageType
{
    public ImageTypeSource ImageTypeSource { get; }

    protected ImageType(ImageTypeSource imageTypeSource)
    {
        ImageTypeSource = imageTypeSource;
    }
}

public class ImageTypeDrawable : ImageType
{
    public int DrawableId { get; }

    public ImageTypeDrawable(int drawableId) : base(ImageTypeSource.Drawable)
    {
        DrawableId = drawableId;
    }
}

public class ImageTypeSvg : ImageType
{
    public string Svg { get; }

    /// <summary>
    /// Both sizes stay 0 until their setters are called.
    /// </summary>
    public int WidthDp { get; private set; }
    public int HeightDp { get; private set; }

    public ImageTypeSvg(string svg) : base(ImageTypeSource.Svg)
    {
        Svg = svg;
    }

    public void SetWidthInDp(int width)
    {
        WidthDp = width;
    }

    public void SetHeightInDp(int height)
    {
        HeightDp = height;
    }
}
