/*
 * Turns a press on one compound drawable of an EditText into an action. A touch listener hit-tests
 * each Down event against the strip that drawable occupies at its edge, widened by a pixel
 * tolerance.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace EasyStorage.Mobile.Android.Infrastructure.Listeners
{
    // https://stackoverflow.com/a/37586374
    public enum DrawablePosition
    {
        /// <summary>
        /// The values equal the indexes of the array returned by GetCompoundDrawables, which lists
        /// left, top, right and bottom in that order.
        /// </summary>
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

        /// <summary>
        /// Only Down events are examined, and the view must be an EditText. Returning true consumes
        /// the press; false on a miss leaves normal text-field touch handling intact.
        /// </summary>
        public bool OnTouch(View? v, MotionEvent? e)
        {
            if (e!.Action == MotionEventActions.Down)
            {
                var drawables = ((EditText)v!).GetCompoundDrawables();
                var drawablePosition = (int)_drawable;

                if (drawables.Length > drawablePosition && drawables[drawablePosition] != null)
                {
                    var bounds = drawables[drawablePosition].Bounds;
                    // Each side compares the touch coordinate with the drawable's strip inside the
                    // padding. For example, Right with view width 500, PaddingRight 10, drawable
                    // width 48 and tolerance 5 counts x ≥ 437 as a hit; Bottom is the fallback
                    // arm.
                    var touched = _drawable switch
                    {
                        DrawablePosition.Left => e.GetX() - v!.PaddingLeft <= bounds.Width() + _pixelTolerance,
                        DrawablePosition.Top => e.GetY() - v!.PaddingTop <= bounds.Height() + _pixelTolerance,
                        DrawablePosition.Right => e.GetX() >= v!.Width - v.PaddingRight - bounds.Width() - _pixelTolerance,
                        _ => e.GetY() >= v!.Height - v.PaddingBottom - bounds.Height() - _pixelTolerance
                    };

                    if (touched)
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
