/*
 * Builds a composite text input: a bindable field with a clear button on its right and an optional
 * info icon drawn inside its left edge. Init runs in the constructor and builds the whole view
 * tree, so every property and override below can assume the inner field exists. The inner field's
 * text and focus events are raised again on this control, and text changes also raise
 * PropertyChanged for Text so bindings can follow them. Focus, key listeners and clearing are all
 * routed to the inner field rather than to the container.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.Listeners;
using MvvmCross.Commands;

namespace EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView
{
    public class EasyStorageEditText : LinearLayout, INotifyPropertyChanged, IFocusableControl
    {
        private readonly Context _context;
        private readonly IAttributeSet _attrs;

        /// <summary>
        /// Inner editor that holds the real text, hint, colour, focus and key handling; every
        /// public property of this control reads or writes it.
        /// </summary>
        private EasyStorageTextWithPhysicalkeyboardSupport _editText;
        private ImageButton _clearImage;
        private RelativeLayout _layout;
        private bool _isInfoIconVisible;
        /// <summary>
        /// Left padding the field had before the info icon was first shown, captured once so hiding
        /// the icon restores the original value rather than the icon padding.
        /// </summary>
        private int? _defaultLeftPadding;

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<View.FocusChangeEventArgs> FocusChange;

        public IMvxCommand ClearClick { get; set; }
        /// <summary>
        /// Run when the left info icon is tapped, but only while the icon is visible, because the
        /// touch listener is attached only when it is shown.
        /// </summary>
        public IMvxCommand InfoClick { get; set; } // Click handler for info icon
        
        public string Hint
        {
            get => _editText?.Hint;
            set
            {
                if (_editText != null)
                {
                    _editText.Hint = value;
                }
            }
        }
        
        public string Text
        {
            get => _editText?.Text;
            set
            {
                if (_editText != null)
                {
                    _editText.Text = value;
                }
            }
        }
        
        /// <summary>
        /// The backing flag is stored even when the value is unchanged, and the icon layout is
        /// always reapplied.
        /// </summary>
        public bool IsInfoIconVisible
        {
            get => _isInfoIconVisible;
            set
            {
                _isInfoIconVisible = value;
                SetInfoIconVisibility(value);
            }
        }
        
        public Color TextColor
        {
            set
            {
                if (_editText != null)
                {
                    _editText.SetTextColor(value);
                }
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Shows or hides the info icon, its padding and its tap handler on the inner field; it
        /// uses _editText without a null check because the constructor always creates it first.
        /// </summary>
        private void SetInfoIconVisibility(bool isVisible)
        {
            if (isVisible)
            {
                var drawable = this.Context?.GetDrawable(Resource.Drawable.icon_info_16);
                // Sizes the icon to the text size so it matches the font, for example 32 px text
                // gives a 32 x 32 icon.
                drawable?.SetBounds(0, 0, (int)_editText.TextSize, (int)_editText.TextSize);
                if (drawable != null)
                {
                    _editText.SetCompoundDrawables(drawable, null, null, null);
                }

                // Half the text size is used both as the left padding and as the gap to the text,
                // so 32 px text gives 16 px for each.
                var padding = (int)(_editText.TextSize / 2f);

                // Only the first call records the padding; later calls would otherwise capture the
                // already reduced icon padding.
                if (!_defaultLeftPadding.HasValue)
                {
                    _defaultLeftPadding = _editText.PaddingLeft;
                }

                _editText.SetPadding(
                    padding,
                    _editText.PaddingTop,
                    _editText.PaddingRight,
                    _editText.PaddingBottom
                );
                _editText.CompoundDrawablePadding = padding;

                // The listener is built for the left drawable and runs InfoClick, so taps on the
                // icon reach the command instead of needing a separate view.
                _editText.SetOnTouchListener(new DrawableOnClickListener(DrawablePosition.Left, () =>
                {
                    InfoClick?.Execute();
                }));
            }
            else
            {
                // Passing zero resource ids removes all four compound drawables at once.
                _editText.SetCompoundDrawablesWithIntrinsicBounds(0, 0, 0, 0);
                _editText.CompoundDrawablePadding = 0;

                if (_defaultLeftPadding.HasValue)
                {
                    _editText.SetPadding(
                        _defaultLeftPadding.Value,
                        _editText.PaddingTop,
                        _editText.PaddingRight,
                        _editText.PaddingBottom
                    );
                }
            }
        }
        
        public EasyStorageEditText(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            _context = context;
            _attrs = attrs;
            Init();
        }

        /// <summary>
        /// Builds the layout: a full-width RelativeLayout with a 30 dp clear button aligned right
        /// and the text field filling the space to its left.
        /// </summary>
        void Init()
        {
            LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);

            _layout = new RelativeLayout(_context)
            {
                Id = View.GenerateViewId(),
                LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent)
            };

            var clearImageParams = new RelativeLayout.LayoutParams(30.DpToPx(), 30.DpToPx());
            clearImageParams.AddRule(LayoutRules.AlignParentRight);
            clearImageParams.AddRule(LayoutRules.CenterInParent);
            clearImageParams.SetMargins(4.DpToPx(), 0, 0, 0);

            _clearImage = new ImageButton(_context)
            {
                Id = View.GenerateViewId(),
                LayoutParameters = clearImageParams,
                Focusable = false,
            };

            _clearImage.SetImageResource(Resource.Drawable.icon_delete);
            _clearImage.Click += ClearImage_Click;

            var editTextParams = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            // The negative margins widen the field by 4 dp on each side, past the layout's left
            // edge and into the clear button's 4 dp left margin.
            editTextParams.LeftMargin = -4.DpToPx();
            editTextParams.RightMargin = -4.DpToPx();
            editTextParams.AddRule(LayoutRules.AlignParentLeft);
            editTextParams.AddRule(LayoutRules.LeftOf, _clearImage.Id);

            // The same attribute set is passed on, so attributes declared on this control in XML
            // also configure the inner field.
            _editText = new EasyStorageTextWithPhysicalkeyboardSupport(_context, _attrs)
            {
                Id = View.GenerateViewId(),
                LayoutParameters = editTextParams,
            };
            
            // Raises the text 10 pixels (raw pixels, not dp) by reducing the top padding the
            // attributes produced.
            _editText.SetPadding(
                _editText.PaddingLeft,
                _editText.PaddingTop - 10,
                _editText.PaddingRight,
                _editText.PaddingBottom
            );

            _editText.TextChanged += EditText_TextChanged;
            _editText.FocusChange += EditText_FocusChange;
            // The clear button is added after the field, so it draws above the field where the two
            // overlap.
            _layout.AddView(_editText);
            _layout.AddView(_clearImage);
            
            this.AddView(_layout);
        }

        private void EditText_FocusChange(object? sender, View.FocusChangeEventArgs e)
        {
            FocusChange?.Invoke(sender, e);
        }

        /// <summary>
        /// Key events go to the inner field, because the container itself never takes focus as a
        /// text target.
        /// </summary>
        public override void SetOnKeyListener(IOnKeyListener onKeyListener)
        {
            _editText?.SetOnKeyListener(onKeyListener);
        }

        private void EditText_TextChanged(object? sender, TextChangedEventArgs e)
        {
            TextChanged?.Invoke(sender, e);
            // The sender is the inner field, not this control, and the event fires for every text
            // change, including ones made through the Text setter or the clear button.
            PropertyChanged?.Invoke(sender, new PropertyChangedEventArgs(nameof(Text)));
        }

        /// <summary>
        /// A bound ClearClick command takes precedence; only without one does the button empty the
        /// field itself and move focus back to it.
        /// </summary>
        void ClearImage_Click(object? sender, EventArgs e)
        {
            if (ClearClick != null)
            {
                ClearClick.Execute();
            }
            else if (_editText != null)
            {
                _editText.Text = null;
                _editText.RequestFocus();
            }
        }

        /// <summary>
        /// Subscribes the three handlers again after a detach, removing each first so none runs twice.
        /// </summary>
        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            if (_editText != null)
            {
                _editText.TextChanged -= EditText_TextChanged;
                _editText.TextChanged += EditText_TextChanged;
                _editText.FocusChange -= EditText_FocusChange;
                _editText.FocusChange += EditText_FocusChange;
            }

            if (_clearImage != null)
            {
                _clearImage.Click -= ClearImage_Click;
                _clearImage.Click += ClearImage_Click;
            }
        }

        /// <summary>
        /// Detaches the three handlers that Init subscribed.
        /// </summary>
        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();

            if (_editText != null)
            {
                _editText.TextChanged -= EditText_TextChanged;
            }

            if (_editText != null)
            {
                _editText.FocusChange -= EditText_FocusChange;
            }

            if (_clearImage != null)
            {
                _clearImage.Click -= ClearImage_Click;
            }
        }

        /// <summary>
        /// The result comes from the inner field alone; the base call's result is ignored, and
        /// false is returned only if the field is missing.
        /// </summary>
        public override bool RequestFocus(FocusSearchDirection direction, Rect previouslyFocusedRect)
        {
            base.RequestFocus(direction, previouslyFocusedRect);
            return _editText?.RequestFocus(direction, previouslyFocusedRect) ?? false;
        }

        /// <summary>
        /// Only the inner field loses focus; the base ClearFocus is not called.
        /// </summary>
        public override void ClearFocus()
        {
            _editText?.ClearFocus();
        }
    }
}
