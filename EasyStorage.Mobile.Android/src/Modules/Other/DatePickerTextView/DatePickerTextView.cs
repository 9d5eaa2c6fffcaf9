/*
 * Provides a date input that cannot be typed into: tapping the text field asks the shared dialog
 * service for a date picker, and the picked date becomes Date. Date is the single source of truth.
 * Its setter refreshes the shown text and raises PropertyChanged for both Date and DateText, so
 * bindings see the picker, the clear button and code-set values the same way. MinDate and MaxDate
 * are read when a picker is opened, so changes to them take effect on the next tap. The dialog
 * created most recently is kept so it can be disposed when the view is detached.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;

namespace EasyStorage.Mobile.Android.Modules.Other.DatePickerTextView
{
    public class DatePickerTextView : LinearLayout, INotifyPropertyChanged
    {
        private readonly Context _context;
        private readonly IAttributeSet _attrs;
        /// <summary>
        /// Resolved once in the constructor, so the service must be registered with ServiceLocator
        /// before this view is inflated.
        /// </summary>
        private readonly IDialogService _dialogService;

        private EditText _dateText;
        private ImageButton _clearButton;
        private RelativeLayout _layout;
        /// <summary>
        /// Only the most recently opened dialog is referenced; opening another replaces it.
        /// </summary>
        private IDialogModel _currentDialog;
        private DateTime? _date;
        
        public event PropertyChangedEventHandler PropertyChanged;

        public string Hint
        {
            get => _dateText?.Hint;
            set
            {
                if (_dateText != null)
                {
                    _dateText.Hint = value;
                }
            }
        }

        public DateTime? Date
        {
            get => _date;
            set
            {
                _date = value;
                UpdateDateText();
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Date)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DateText)));
            }
        }
        
        /// <summary>
        /// Derived from Date on each read, so it never goes out of step with the backing field.
        /// </summary>
        public string DateText => Date.ToDisplayDateString();

        public DateTime? MinDate { get; set; }

        public DateTime? MaxDate { get; set; }

        public Color TextColor
        {
            set
            {
                if (_dateText != null)
                {
                    _dateText.SetTextColor(value);
                }
            }
        }

        public DatePickerTextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            _context = context;
            _attrs = attrs;
            // The dialog service is resolved before Init, so it is already available when the
            // first tap arrives.
            _dialogService = ServiceLocator.Resolve<IDialogService>();
            Init();
        }
        
        private void Init()
        {
            Orientation = Orientation.Vertical;
            LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);

            _layout = new RelativeLayout(_context)
            {
                Id = View.GenerateViewId(),
                LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent)
            };
            
            var clearButtonParams = new RelativeLayout.LayoutParams(30.DpToPx(), 30.DpToPx());
            clearButtonParams.AddRule(LayoutRules.AlignParentRight);
            clearButtonParams.AddRule(LayoutRules.CenterVertical);
            clearButtonParams.SetMargins(4.DpToPx(), 0, 0, 0);
            
            _clearButton = new ImageButton(_context)
            {
                Id = View.GenerateViewId(),
                LayoutParameters = clearButtonParams,
                Focusable = false,
            };
            _clearButton.SetImageResource(Resource.Drawable.icon_delete);
            _clearButton.Click += ClearButton_Click;
            
            var dateTextParams = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            dateTextParams.LeftMargin = -4.DpToPx();
            dateTextParams.RightMargin = -4.DpToPx();
            dateTextParams.AddRule(LayoutRules.AlignParentLeft);
            dateTextParams.AddRule(LayoutRules.LeftOf, _clearButton.Id);
            
            // Being clickable but not focusable, with no input type, means taps open the picker
            // instead of the keyboard, and the text is only ever set from Date.
            _dateText = new EditText(_context, _attrs)
            {
                Id = View.GenerateViewId(),
                LayoutParameters = dateTextParams,
                Clickable = true,
                Focusable = false,
                InputType = InputTypes.Null
            };

            _dateText.SetBackgroundResource(Resource.Drawable.line_single_item);
            // Raises the text 10 raw pixels by trimming the top padding the attributes produced.
            _dateText.SetPadding(
                _dateText.PaddingLeft,
                _dateText.PaddingTop - 10,
                _dateText.PaddingRight,
                _dateText.PaddingBottom
            );
            
            _dateText.Click += DateText_Click;
            
            _layout.AddView(_dateText);
            _layout.AddView(_clearButton);
            
            this.AddView(_layout);
            
            // Shows the text for the starting Date, which is null unless it was already set, so
            // the field begins consistent with the property.
            UpdateDateText();
        }

        private void UpdateDateText()
        {
            if (_dateText != null)
            {
                _dateText.Text = DateText;
            }
        }
        
        /// <summary>
        /// Going through the Date setter also refreshes the text and notifies bindings, unlike
        /// clearing the EditText directly.
        /// </summary>
        private void ClearButton_Click(object sender, EventArgs e)
        {
            Date = null;
        }
        
        private async void DateText_Click(object sender, EventArgs e)
        {
            await ShowDatePickerDialog();
        }
        
        /// <summary>
        /// The picker opens on the current Date, or on today when Date is null, and its callback
        /// writes back through the Date setter.
        /// </summary>
        private async Task ShowDatePickerDialog()
        {
            var currentDate = Date ?? DateTime.Now;

            var fieldName = GetFieldName();
            // Ticks make each opening's id distinct, for example Hint "Start date", Id 42 and
            // ticks 1000 give "DatePicker_Start date_42_1000".
            var dialogId = $"DatePicker_{fieldName}_{Id}_{DateTime.Now.Ticks}";
            
            _currentDialog = await _dialogService.CreateDatePickerDialog(
                dialogId,
                currentDate,
                (selectedDate) =>
                {
                    Date = selectedDate;
                },
                MinDate,
                MaxDate
            );

            await _currentDialog.Show();
        }
        
        /// <summary>
        /// Picks a readable name for the dialog id: the hint if it has text, else the XML resource
        /// name of the view's id.
        /// </summary>
        private string GetFieldName()
        {
            if (!string.IsNullOrWhiteSpace(Hint))
            {
                return Hint;
            }
            
            try
            {
                // Views with a generated id or no id have no resource entry, so the lookup throws
                // and the catch supplies the fallback name.
                var resourceName = _context.Resources.GetResourceEntryName(this.Id);
                return resourceName ?? "UnknownField";
            }
            catch
            {
                return "UnknownField";
            }
        }
        
        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            if (_clearButton != null)
            {
                _clearButton.Click -= ClearButton_Click;
                _clearButton.Click += ClearButton_Click;
            }

            if (_dateText != null)
            {
                _dateText.Click -= DateText_Click;
                _dateText.Click += DateText_Click;
            }
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();

            if (_clearButton != null)
            {
                _clearButton.Click -= ClearButton_Click;
            }

            if (_dateText != null)
            {
                _dateText.Click -= DateText_Click;
            }
            
            // Disposes only the last dialog opened, so it is not left alive once the view leaves
            // the window.
            _currentDialog?.Dispose();
        }
        
        /// <summary>
        /// Focus is passed to the inner field, and its result is returned; because that field is
        /// not focusable, the call can return false.
        /// </summary>
        public override bool RequestFocus(FocusSearchDirection direction, Rect previouslyFocusedRect)
        {
            base.RequestFocus(direction, previouslyFocusedRect);
            return _dateText?.RequestFocus(direction, previouslyFocusedRect) ?? false;
        }

        public override void ClearFocus()
        {
            _dateText?.ClearFocus();
        }
    }
}
