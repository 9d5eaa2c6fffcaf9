using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace EasyStorage.Mobile.Android.Infrastructure.Listeners
{
    // https://stackoverflow.com/a/37586374
    public enum DrawablePosition
    {
        Left = 0,
        Top = 1,
        Right = 2,
        Bottom = 3,
    };

    public class DrawableOnClickListener : Java.Lang.Object, View.IOnTouchListener
    {
        private readonly DrawablePosition _drawable;
        private readonly System.Action _onClick;
        private readonly int _pixelTolerance;

        public DrawableOnClickListener(DrawablePosition drawable, System.Action onClick, int pixelTolerance = 5)
        {
            _drawable = drawable;
            _onClick = onClick;
            _pixelTolerance = pixelTolerance;
        }

        public bool OnTouch(View? v, MotionEvent? e)
        {
            if (e!.Action == MotionEventActions.Down)
            {
                var drawables = ((EditText)v!).GetCompoundDrawables();
                var drawablePosition = (int)_drawable;

                if ((int)_drawable == 0) // left drawable
                {
                    var posX = e.GetX() - v!.PaddingLeft;
                    if (drawables.Length > drawablePosition &&
                            drawables[drawablePosition] != null &&
                            posX <= drawables[drawablePosition].Bounds.Width() + _pixelTolerance)
                    {
                        _onClick();

                        return true;
                    }
                }
                else if ((int)_drawable == 1) // top drawable
                {
                    var posY = e.GetY() - v!.PaddingTop;
                    if (drawables.Length > drawablePosition &&
                            drawables[drawablePosition] != null &&
                            posY <= drawables[drawablePosition].Bounds.Height() + _pixelTolerance)
                    {
                        _onClick();

                        return true;
                    }
                }
                else if ((int)_drawable == 2) // right drawable
                {
                    var posX = e.GetX();
                    if (drawables.Length > drawablePosition &&
                            drawables[drawablePosition] != null &&
                            posX >= v!.Width - v.PaddingRight - drawables[drawablePosition].Bounds.Width() - _pixelTolerance)
                    {
                        _onClick();

                        return true;
                    }
                }
                else if ((int)_drawable == 3) // bottom drawable
                {
                    var posY = e.GetY();
                    if (drawables.Length > drawablePosition &&
                            drawables[drawablePosition] != null &&
                            posY >= v!.Height - v.PaddingBottom - drawables[drawablePosition].Bounds.Height() - _pixelTolerance)
                    {
                        _onClick();

                        return true;
                    }
                }
            }

            return false;
        }
    }
}
