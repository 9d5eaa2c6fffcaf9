/*
 * Wraps a MaterialButton in a LinearLayout, colours it by ButtonType and sizes it by ButtonSize
 * read from XML attributes, and runs a bound ICommand when clicked. A click sets a private
 * InProgress flag under a lock, so further taps are ignored until the command finishes. Every
 * change to InProgress, Disabled, ButtonType or ButtonSize re-applies colour and size. When the
 * bound command is a NonParallelCommand or NonParallelCommandAsync, its OnStart and OnEnd events
 * also drive InProgress, so those events dim and restore the button as well. The nested
 * ClickPropertyTargetBinding is how MvvmCross bindings set Click.
 */
using AndroidX.AppCompat.Content.Res;
using System;
using System.Reflection;
using System.Windows.Input;

using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Commands;

using Google.Android.Material.Button;

using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.Consts;
using EasyStorage.Mobile.Core.Infrastructure.Controls;
using EasyStorage.Mobile.Core.Infrastructure.Dimensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Infrastructure.Command;

namespace EasyStorage.Mobile.Android.Modules.Other.ActionButtonControlView
{
    public class ActionButtonControl : LinearLayout, IFocusableControl
    {
        #region Properties

        /// <summary>
        /// Context and attribute set are kept so Init can build the inner MaterialButton with the
        /// same attributes the layout gave this control.
        /// </summary>
        private readonly Context _context;
        private readonly IAttributeSet _attrs;
        private MaterialButton _button;

        private ICommand _click;
        /// <summary>
        /// The command whose OnStart and OnEnd handlers are currently attached, kept so they can be
        /// detached when Click changes.
        /// </summary>
        private ICommand _subscribedCommand;
        private object _commandParameter;

        private string _text;

        private bool _disabled;
        private bool _inProgress;

        private ButtonTypeEnum _buttonType;

        private ButtonSizeEnum _buttonSize = ButtonSizeEnum.Regular;

        private readonly IDeviceDimensionService _dimensionService;

        /// <summary>
        /// Makes the check-and-set of InProgress in ButtonOnClick, and its reset, a single step.
        /// </summary>
        private readonly object _lock = new object();

        #endregion

        public ActionButtonControl(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            _context = context;
            _attrs = attrs;

            _dimensionService = ServiceLocator.Resolve<IDeviceDimensionService>();

            // Init must run before ParseAttributes, because the ButtonType and ButtonSize setters
            // call SetButtonStyle, which uses _button.
            Init();
            ParseAttributes(context, attrs);
        }

        #region Init

        private void Init()
        {
            AddView(_button = new MaterialButton(_context, _attrs)
            {
                Id = GenerateViewId()
            });

            _button.TextAlignment = TextAlignment.Center;
            _button.SetMaxLines(2);
            _button.Ellipsize = TextUtils.TruncateAt.End;
            _button.Visibility = ViewStates.Visible;

            // Padding is given in raw pixels, 5 on the left and right.
            SetPadding(5, 0, 5, 0);
        }

        #endregion
        #region Events

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            // The handler is attached on each attach and removed on each detach, so re-attaching
            // the view never leaves two handlers on the button.
            _button.Click += ButtonOnClick;
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();

            _button.Click -= ButtonOnClick;
        }

        #endregion
        #region Attributes

        private void ParseAttributes(Context context, IAttributeSet attrs)
        {
            if (context.Theme != null)
            {
                // Reads the ActionButton styleable; Recycle in finally releases the TypedArray
                // even if a read throws.
                var typedArray = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.ActionButton, 0, 0);
                try
                {
                    // Missing attributes default to Cancel and Regular; each assignment goes
                    // through a setter that restyles the button.
                    ButtonType = (ButtonTypeEnum)typedArray.GetInteger(Resource.Styleable.ActionButton_buttonType, (int)ButtonTypeEnum.Cancel);
                    ButtonSize = (ButtonSizeEnum)typedArray.GetInteger(Resource.Styleable.ActionButton_buttonSize, (int)ButtonSizeEnum.Regular);
                }
                finally
                {
                    typedArray.Recycle();
                }
            }

            // Also runs when the theme is null, using whatever type and size the fields already
            // hold.
            SetButtonStyle();
        }

        #endregion

        #region Button Focus

        public override bool RequestFocus(FocusSearchDirection direction, Rect previouslyFocusedRect)
        {
            // The result of the base call is discarded; the reported result is whether the inner
            // button took focus.
            base.RequestFocus(direction, previouslyFocusedRect);

            var editableInTouchMode = _button.FocusableInTouchMode;
            // FocusableInTouchMode is turned on only for the RequestFocus call, so the button can
            // take focus in touch mode, then the previous setting is restored.
            _button.FocusableInTouchMode = true;
            var result = _button.RequestFocus();
            _button.FocusableInTouchMode = editableInTouchMode;

            return result;
        }

        #endregion
        #region Style

        private void SetButtonStyle()
        {
            SetButtonColor();
            SetButtonSize();
        }

        private void SetButtonColor()
        {
            // A running command gets the same dim look as an explicitly disabled button.
            var isDisabled = _disabled || _inProgress;

            Color? backgroundColor = null;

            switch (_buttonType)
            {
                case ButtonTypeEnum.Cancel:
                    backgroundColor = ColorExtensions.GetColorFromResource(Resource.Color.color_cancel, Context);
                    break;
                case ButtonTypeEnum.Primary:
                    backgroundColor = ColorExtensions.GetColorFromResource(Resource.Color.color_primary, Context);
                    break;
                case ButtonTypeEnum.Success:
                    backgroundColor = ColorExtensions.GetColorFromResource(Resource.Color.color_success, Context);
                    break;
                case ButtonTypeEnum.Secondary:
                    backgroundColor = ColorExtensions.GetColorFromResource(Resource.Color.color_secondary, Context);
                    break;
                case ButtonTypeEnum.Danger:
                    backgroundColor = ColorExtensions.GetColorFromResource(Resource.Color.color_danger, Context);
                    break;
            }

            // For a ButtonType outside the switch, backgroundColor stays null and neither
            // background nor text colour is changed.
            if(backgroundColor != null)
            {
                if (isDisabled)
                {
                    // The disabled look is the type's colour darkened by MakeDarker with 0.4 plus
                    // the disabled text colour.
                    _button.SetBackgroundColor(backgroundColor.Value.MakeDarker(value: 0.4f));
                    _button.SetTextColor(ColorExtensions.GetColorFromResource(Resource.Color.color_text_disabled, Context));
                }
                else
                {
                    _button.SetBackgroundColor(backgroundColor.Value);
                    _button.SetTextColor(ColorExtensions.GetColorFromResource(Resource.Color.color_text_primary, Context));
                }
            }
        }

        private void SetButtonSize()
        {
            // Small variants use the smaller text size and Regular variants the normal one.
            // Non-WrapContent variants fill the parent's width with a fixed height from a
            // dimension resource converted from dp to px. WrapContent variants wrap both sides.
            // For example, SmallWrapContent gives smaller text and a wrapped size.
            switch (_buttonSize)
            {
                case ButtonSizeEnum.Small:
                case ButtonSizeEnum.SmallWrapContent:
                    // The dimension value is used directly as the text size, while the heights
                    // below pass through DpToPx.
                    _button.TextSize = _dimensionService.GetDimensionInDp(Resource.Dimension.text_size_smaller);

                    if(_buttonSize == ButtonSizeEnum.SmallWrapContent)
                    {
                        _button.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                    }
                    else
                    {
                        _button.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, _dimensionService.GetDimensionInDp(Resource.Dimension.action_button_small_height).DpToPx());
                    }
                    break;
                case ButtonSizeEnum.Regular:
                case ButtonSizeEnum.RegularWrapContent:
                    _button.TextSize = _dimensionService.GetDimensionInDp(Resource.Dimension.text_size);

                    if(_buttonSize == ButtonSizeEnum.RegularWrapContent)
                    {
                        _button.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                    }
                    else
                    {
                        _button.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, _dimensionService.GetDimensionInDp(Resource.Dimension.action_button_regular_height).DpToPx());
                    }
                    break;
            }

        }

        #endregion

        #region Button Click

        private async void ButtonOnClick(object sender, EventArgs e)
        {
            // The lock makes the check and the set one step, so a second tap while the first
            // command runs returns at once. Setting InProgress here also dims the button.
            lock (_lock)
            {
                if (InProgress || Disabled)
                {
                    return;
                }

                InProgress = true;
            }

            try
            {
                // Async MvvmCross commands are awaited, so InProgress stays true until they
                // complete; IMvxCommand and plain ICommand run synchronously. If CanExecute is
                // false nothing runs, but the finally block still resets InProgress.
                if (Click is IMvxAsyncCommand mvxAsyncCommand)
                {
                    if (mvxAsyncCommand.CanExecute(CommandParameter))
                    {
                        await mvxAsyncCommand.ExecuteAsync(CommandParameter);
                    }
                }
                else if (Click is IMvxCommand mvxCommand)
                {
                    if (mvxCommand.CanExecute(CommandParameter))
                    {
                        mvxCommand.Execute(CommandParameter);
                    }
                }
                else
                {
                    if (Click.CanExecute(CommandParameter))
                    {
                        Click.Execute(CommandParameter);
                    }
                }
            }
            finally
            {
                // The finally block runs even when the command throws, so the button never stays
                // locked after a failed command.
                lock (_lock)
                {
                    InProgress = false;
                }
            }
        }

        private void SetCommandEvents()
        {
            // The reference check means setting CommandParameter, or the same command again, does
            // not attach the handlers a second time.
            if (ReferenceEquals(_subscribedCommand, Click))
            {
                return;
            }

            if (_subscribedCommand is NonParallelCommand oldCom)
            {
                oldCom.OnStart -= CommandOnStart;
                oldCom.OnEnd -= CommandOnEnd;
            }

            if (_subscribedCommand is NonParallelCommandAsync oldComAsync)
            {
                oldComAsync.OnStart -= CommandOnStart;
                oldComAsync.OnEnd -= CommandOnEnd;
            }

            // Recorded before attaching so the next change can detach exactly these handlers.
            _subscribedCommand = Click;

            if (Click is NonParallelCommand com)
            {
                com.OnStart += CommandOnStart;
                com.OnEnd += CommandOnEnd;
            }

            if (_click is NonParallelCommandAsync comAsync)
            {
                comAsync.OnStart += CommandOnStart;
                comAsync.OnEnd += CommandOnEnd;
            }
        }

        /// <summary>
        /// These handlers set InProgress without taking _lock.
        /// </summary>
        private void CommandOnStart(object sender, object e) => InProgress = true;

        private void CommandOnEnd(object sender, object e) => InProgress = false;

        #endregion

        #region Binding

        public class ClickPropertyTargetBinding : MvxPropertyInfoTargetBinding<ActionButtonControl>
        {
            /// <summary>
            /// The default mode is TwoWay, but SetValueImpl only handles values written into Click.
            /// </summary>
            public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

            public ClickPropertyTargetBinding(object target, PropertyInfo targetPropertyInfo) : base(target, targetPropertyInfo)
            {
            }

            protected override void SetValueImpl(object target, object value)
            {
                if (target is ActionButtonControl rowActionButton)
                {
                    rowActionButton.Click = (ICommand)value;
                }
            }
        }

        #endregion

        #region Prop

        public ICommand Click
        {
            get => _click;
            set
            {
                _click = value;

                SetCommandEvents();
            }
        }

        public object CommandParameter
        {
            get => _commandParameter;
            set
            {
                _commandParameter = value;

                SetCommandEvents();
            }
        }

        public string Text
        {
            get => _text;
            set
            {
                _text = value;

                // Null or whitespace text is stored in _text but not shown, so the button keeps
                // its previous label.
                if (!string.IsNullOrWhiteSpace(_text) && _button != null)
                {
                    _button.Text = _text;
                }
            }
        }

        public bool Disabled
        {
            get => _disabled;
            set
            {
                _disabled = value;
                SetButtonStyle();
            }
        }

        /// <summary>
        /// Private: only click handling and the command events change it, and each change restyles
        /// the button.
        /// </summary>
        private bool InProgress
        {
            get => _inProgress;
            set
            {
                _inProgress = value;
                SetButtonStyle();
            }
        }

        public ButtonTypeEnum ButtonType
        {
            get => _buttonType;
            set
            {
                _buttonType = value;
                SetButtonStyle();
            }
        }

        public ButtonSizeEnum ButtonSize
        {
            get => _buttonSize;
            set
            {
                _buttonSize = value;
                SetButtonStyle();
            }
        }

        #endregion

        /// <summary>
        /// Members without WrapContent fill the width and use a fixed height; WrapContent members
        /// wrap both width and height.
        /// </summary>
        public enum ButtonSizeEnum
        {
            Small,
            SmallWrapContent,
            Regular,
            RegularWrapContent
        }
    }
}
