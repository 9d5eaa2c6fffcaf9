/*
 * An auto-complete text box that uses the app's edit-text background and can show an info icon at
 * its left edge. Setting IsInfoIconVisible shows or hides the icon straight away. While the icon
 * is shown, a touch on it runs the bindable InfoClick command. Hiding the icon puts back the left
 * padding that was recorded the first time the icon appeared.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Infrastructure.Listeners;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Binding.Views;
using Android.Runtime;

namespace EasyStorage.Mobile.Android.Modules.Other.EasyStorageAutoCompleteTextView
{
    public class EasyStorageAutoCompleteText : MvxAutoCompleteTextView, ICustomFocusHighlight, IFocusableControl
    {
        private bool _isInfoIconVisible;
        /// <summary>
        /// Holds the left padding from before the icon was first shown. It stays null until then,
        /// so hiding an icon that was never shown leaves the padding untouched.
        /// </summary>
        private int? _defaultLeftPadding;

        public bool IsInfoIconVisible
        {
            get => _isInfoIconVisible;
            set
            {
                _isInfoIconVisible = value;
                SetInfoIconVisibility(value);
            }
        }

        public IMvxCommand InfoClick { get; set; }

        public EasyStorageAutoCompleteText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public EasyStorageAutoCompleteText(Context context, IAttributeSet attrs, MvxFilteringAdapter adapter) : base(context, attrs, adapter)
        {
            Init();
        }

        protected EasyStorageAutoCompleteText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init();
        }

        private void Init()
        {
            this.SetBackgroundResource(Resource.Drawable.EasyStorageEditText_Background);
        }

        private void SetInfoIconVisibility(bool isVisible)
        {
            if (isVisible)
            {
                // With no Context, nothing changes, not even the padding.
                if (Context != null)
                {
                    Drawable drawable = Context.GetDrawable(Resource.Drawable.icon_info);
                    if (drawable != null)
                    {
                        // The icon is a square as wide as the text size; for example, a 42 px text
                        // size gives a 42x42 icon.
                        drawable.SetBounds(0, 0, (int)this.TextSize, (int)this.TextSize); //left
                        SetCompoundDrawables(drawable, null, null, null);
                    }

                    // Half the text size serves as both the left padding and the gap between icon
                    // and text, so 42 px text gives 21 px for each.
                    int paddingLeft = (int)(this.TextSize / 2);
                    if (!_defaultLeftPadding.HasValue)
                    {
                        _defaultLeftPadding = PaddingLeft; 
                    }

                    SetPadding(paddingLeft, PaddingTop, PaddingRight, PaddingBottom);
                    this.CompoundDrawablePadding = paddingLeft;

                    // InfoClick is read when the touch happens, so a command bound after the icon
                    // was shown is still the one that runs.
                    SetOnTouchListener(new DrawableOnClickListener(DrawablePosition.Left, () => InfoClick?.Execute(), 5));

                }
            }
            else
            {
                this.SetCompoundDrawablesWithIntrinsicBounds(0, 0, 0, 0);
                CompoundDrawablePadding = 0;

                if (_defaultLeftPadding.HasValue)
                {
                    SetPadding(_defaultLeftPadding.Value, PaddingTop, PaddingRight, PaddingBottom);
                }
            }
        }
    }
}
