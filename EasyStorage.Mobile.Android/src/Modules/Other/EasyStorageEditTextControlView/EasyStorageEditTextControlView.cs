/*
 * Provides an edit-text control that adapts to a hardware keyboard, plus a small view model
 * holding a hint and text. The EditText subclass hands touch, focus and configuration-change
 * events to a configuration manager before the base class handles them. The manager remembers the
 * control's starting input type. While a hardware keyboard is reported as not hidden, it sets the
 * raw input type to Null and stops the soft keyboard opening on focus; otherwise it restores the
 * starting type. A tap briefly restores that type and forces the soft keyboard open.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using MvvmCross;
using MvvmCross.Platforms.Android;

namespace EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView
{
    public class EasyStorageEditTextViewModel : BaseViewModel
    {
        private string _hint;
        private string _text;

        public string Hint
        {
            get => _hint;
            set => SetProperty(ref _hint, value);
        }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public EasyStorageEditTextViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
        {
        }
    }

    public class EasyStorageTextWithPhysicalkeyboardSupport : EditText, ICustomFocusHighlight, IFocusableControl
    {
        /// <summary>
        /// Created in every constructor after the base EditText constructor has run, so the input
        /// type it captures already includes any XML attributes.
        /// </summary>
        private readonly EasyStorageEditTextConfigurationManager _easyStorageEditTextConfigurationManager;

        public EasyStorageTextWithPhysicalkeyboardSupport(Context context) : base(context)
        {
            _easyStorageEditTextConfigurationManager = new EasyStorageEditTextConfigurationManager(this);
            Init();
        }

        public EasyStorageTextWithPhysicalkeyboardSupport(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _easyStorageEditTextConfigurationManager = new EasyStorageEditTextConfigurationManager(this);
            Init();
        }

        public EasyStorageTextWithPhysicalkeyboardSupport(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            _easyStorageEditTextConfigurationManager = new EasyStorageEditTextConfigurationManager(this);
            Init();
        }

        public EasyStorageTextWithPhysicalkeyboardSupport(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            _easyStorageEditTextConfigurationManager = new EasyStorageEditTextConfigurationManager(this);
            Init();
        }

        protected EasyStorageTextWithPhysicalkeyboardSupport(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            _easyStorageEditTextConfigurationManager = new EasyStorageEditTextConfigurationManager(this);
            Init();
        }

        private void Init()
        {
            this.SetBackgroundResource(Resource.Drawable.EasyStorageEditText_Background);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // The manager runs first so it can change the input type and request focus before the
            // base EditText processes the touch.
            _easyStorageEditTextConfigurationManager.OnTouchEvent(e);

            return base.OnTouchEvent(e);
        }

        protected override void OnFocusChanged(bool gainFocus, [GeneratedEnum] FocusSearchDirection direction, Rect previouslyFocusedRect)
        {
            _easyStorageEditTextConfigurationManager.FocusChanged();

            base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
        }

        protected override void OnConfigurationChanged(global::Android.Content.Res.Configuration newConfig)
        {
            _easyStorageEditTextConfigurationManager.ConfigureControlDepnedsOnPhysicalKeyboardInfo(newConfig);

            base.OnConfigurationChanged(newConfig);
        }
    }

    public class EasyStorageEditTextConfigurationManager
    {
        private readonly EditText _editText;
        /// <summary>
        /// Read once at construction, this is the input type restored whenever no hardware keyboard
        /// is present or a tap needs the soft keyboard.
        /// </summary>
        private readonly InputTypes _initialInputType;

        public EasyStorageEditTextConfigurationManager(EditText editText)
        {
            _initialInputType = editText.InputType;
            _editText = editText;

            if (_editText.Resources != null)
            {
                ConfigureControlDepnedsOnPhysicalKeyboardInfo(_editText.Resources.Configuration);
            }
        }

        public void ConfigureControlDepnedsOnPhysicalKeyboardInfo(global::Android.Content.Res.Configuration config)
        {
            // With a hardware keyboard, the soft keyboard is kept from opening on focus, while the
            // text stays selectable and the cursor visible.
            if (IsPhysicalKeyboardPluggedIn(config))
            {
                _editText.SetRawInputType(InputTypes.Null);
                _editText.ShowSoftInputOnFocus = false;
                _editText.SetTextIsSelectable(true);
                _editText.SetCursorVisible(true);

                return;
            }

            // Only the input type is restored here; the ShowSoftInputOnFocus, selectability and
            // cursor settings from the branch above are left as they are.
            _editText.SetRawInputType(_initialInputType);
        }

        private bool IsPhysicalKeyboardPluggedIn(global::Android.Content.Res.Configuration config)
        {
            if (config == null)
            {
                return false;
            }

            // Only HardKeyboardHidden.No counts as plugged in. Yes and Undefined both return
            // false, as does a null configuration.
            return config.HardKeyboardHidden == HardKeyboardHidden.No;
        }

        public void OnTouchEvent(MotionEvent motionEvent)
        {
            // Acts only on the finger-down of a gesture; moves and releases go straight to the
            // base class.
            if (motionEvent.Action == MotionEventActions.Down && _editText != null)
            {
                if (this._editText.Resources?.Configuration != null && IsPhysicalKeyboardPluggedIn(_editText.Resources.Configuration))
                {
                    // Puts the starting input type back before focus and the forced soft keyboard,
                    // so a tap can open the soft keyboard even with a hardware keyboard attached.
                    _editText.SetRawInputType(_initialInputType);
                }

                _editText.RequestFocus();
                if (this._editText.Resources?.Configuration != null && IsPhysicalKeyboardPluggedIn(_editText.Resources.Configuration))
                {
                    // The soft keyboard is requested through the current top activity resolved
                    // from the MvvmCross IoC container; with no activity, this step is skipped.
                    var currentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

                    if (currentActivity != null)
                    {
                        var imm = (global::Android.Views.InputMethods.InputMethodManager)currentActivity.GetSystemService(Context.InputMethodService);
                        imm?.ShowSoftInput(_editText, global::Android.Views.InputMethods.ShowFlags.Forced);
                    }
                }
            }
        }

        public void FocusChanged()
        {
            // Runs on both focus gain and focus loss. While a hardware keyboard is present, it
            // sets the raw input type back to Null after a tap restored it.
            if (this._editText?.Resources?.Configuration != null && IsPhysicalKeyboardPluggedIn(_editText.Resources.Configuration))
            {
                _editText.SetRawInputType(InputTypes.Null);
            }
        }
    }
}
