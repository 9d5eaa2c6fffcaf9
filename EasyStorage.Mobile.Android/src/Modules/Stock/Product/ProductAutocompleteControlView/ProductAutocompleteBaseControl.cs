/*
 * Binds a product autocomplete text field and an owner spinner to a
 * ProductAutocompleteInputViewModel, keeping the control's state in the view model.
 * ParseAttributes reads the layout XML into private flags. FindAndConfigureControls uses those
 * flags to set up the views and copies them into the view model, so parsing has to come first.
 * ConfigureSubscriptions reads the view model's SubmitOnlyOnEnterMode and uses the text view found
 * earlier, so it must run after setup. Typed text reaches the search either when Enter is pressed
 * or through a throttled TextChanged stream. _lastProductText is shared by both paths so the same
 * text is not searched twice.
 */
using System.Reactive;
using System.Reactive.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.BaseControl;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Infrastructure.Consts;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.Listeners;
using EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView;
using EasyStorage.Mobile.Android.Modules.Stock.Product.ProductsView.Fragments;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductAutocompleteControlView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.ViewModels;
using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.ViewModels;
using Object = Java.Lang.Object;

namespace EasyStorage.Mobile.Android.Modules.Stock.Product.ProductAutocompleteControlView;

public abstract class ProductAutocompleteBaseControl<T> : BaseBindableControl<T>, IFocusableControl where T : ProductAutocompleteInputViewModel
{
    /// <summary>
    /// Values parsed from XML attributes in ParseAttributes. They keep their defaults (false, null
    /// hint) when the context has no theme.
    /// </summary>
    private bool _submitOnlyOnEnterMode, _includeProductQuantity, _isOwnersSelectListVisible;
    private bool _isProductDetailsBelowControlVisible;
    private string _hintString;
    private bool _hideValidationError;
    private bool _focusOwnerSelectFirst;
    private bool _showRememberSelectedItem;

    private MvxAutoCompleteTextView _productAutoCompleteTextView;
    private MvxSpinner _ownerSelectMvxSpinner;
    private LinearLayout _validationErrorTextViewContainer;

    private IObservable<EventPattern<TextChangedEventArgs>> _productCodeTextChangedObservable;
    private IDisposable _productCodeTextChangedSubscription;
    /// <summary>
    /// Text of the most recent search request. Both search paths set it, and selecting a product
    /// clears it so that typing the same text again starts a fresh search.
    /// </summary>
    private string _lastProductText;
    private EasyStorageEditTextConfigurationManager _easyStorageEditTextConfigurationManager;

    protected ProductAutocompleteBaseControl(Context context, IAttributeSet attrs) :
        base(context, attrs, Resource.Layout.products_autocomplete_input_control)
    {
    }

    protected override void FindAndConfigureControls()
    {
        // Either view may be missing from the layout. The text field setup below is then skipped,
        // but the view model still receives the flags.
        _productAutoCompleteTextView = Content.FindViewById<MvxAutoCompleteTextView>(Resource.Id.AutoCompleteProductCodeTextView);
        _ownerSelectMvxSpinner = Content.FindViewById<MvxSpinner>(Resource.Id.RecordOwnerMvxSpinner);

        if (_productAutoCompleteTextView != null)
        {
            _productAutoCompleteTextView.Hint = _hintString;
            // EnableTextControl restores this same input type after DisableTextControl clears it.
            _productAutoCompleteTextView.InputType = InputTypes.TextVariationVisiblePassword;

            _easyStorageEditTextConfigurationManager = new EasyStorageEditTextConfigurationManager(_productAutoCompleteTextView);

            _productAutoCompleteTextView.Touch += (_, e) =>
            {
                _easyStorageEditTextConfigurationManager.OnTouchEvent(e.Event);
                // Leaving the touch unhandled lets the text view's default touch behaviour run
                // after the manager has seen the event.
                e.Handled = false;
            };

            if (_hideValidationError)
            {
                _validationErrorTextViewContainer = Content.FindViewById<LinearLayout>(Resource.Id.ValidationErrorTextViewContainer);

                if (_validationErrorTextViewContainer != null)
                {
                    _validationErrorTextViewContainer.Visibility = ViewStates.Gone;
                }
            }

            if (_showRememberSelectedItem)
            {
                LinearLayout rememberedProductClearContainer = Content.FindViewById<LinearLayout>(Resource.Id.RememberedProductClearContainer);

                if (rememberedProductClearContainer != null)
                {
                    rememberedProductClearContainer.Visibility = ViewStates.Visible;
                }
            }

            _productAutoCompleteTextView.SetOnKeyListener(new InputOnEnterKeyToDismissListener(() =>
            {
                // The text is recorded before searching. If the throttled stream later fires with
                // the same trimmed text, it sees no change and skips a second search.
                _lastProductText = ProductText;

                // The true argument marks an Enter-triggered search. The task is not awaited, and
                // any exception is only logged.
                ViewModel
                    .GetAndSetProductSearchItems(ProductText, true)
                    .LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);
            }));
        }

        // The null-conditional makes the callback a no-op when the layout has no text field.
        ViewModel.RequestTextEditFocusCallback = () => _productAutoCompleteTextView?.RequestFocus();
        // ConfigureSubscriptions reads this value from the view model, so this assignment must
        // happen before subscriptions are configured.
        ViewModel.SubmitOnlyOnEnterMode = _submitOnlyOnEnterMode;
        ViewModel.IncludeProductQuantity = _includeProductQuantity;
        ViewModel.IsOwnersSelectListVisible = _isOwnersSelectListVisible;
        ViewModel.ProductDetailsBelowControlVisible = _isProductDetailsBelowControlVisible;
    }

    protected override void ConfigureSubscriptions()
    {
        ViewModel.ProductInfoClickedEvent += ViewModel_productInfoClicked;
        // The observable is built in both modes but is only subscribed when searching while
        // typing.
        _productCodeTextChangedObservable = Observable.FromEventPattern<TextChangedEventArgs>(_productAutoCompleteTextView, nameof(TextView.TextChanged));

        if (!ViewModel.SubmitOnlyOnEnterMode)
        {
            // Throttle emits only after typing pauses for
            // UiConstants.ProductsAutocompleteThrottle. For example, typing "AB" then "ABC" within
            // that window yields a single event carrying "ABC". ObserveOn moves the handler back
            // onto the application synchronization context before it touches the view model.
            _productCodeTextChangedSubscription = _productCodeTextChangedObservable
                .Throttle(UiConstants.ProductsAutocompleteThrottle)
                .ObserveOn(Application.SynchronizationContext)
                .SubscribeWhenChanged(async (e) =>
                {
                    string newText = e.EventArgs.Text?.ToString();

                    // Both sides are trimmed and null is treated as empty. So going from "abc" to
                    // "abc " causes no search, and neither does going from null to "".
                    if (_lastProductText?.TrimAndEmptyIfNull() != newText.TrimAndEmptyIfNull())
                    {
                        // Text equal to the selected product's DisplayName is skipped, so text
                        // that matches the current selection does not start a search.
                        if (Product == null || newText != Product.DisplayName)
                        {
                            // Stored before the await, so an event arriving while the search runs
                            // compares against the new text.
                            _lastProductText = newText;

                            await ViewModel.GetAndSetProductSearchItems(newText, false);
                        }
                    }
                });
        }
    }

    protected override void DisposeSubscriptions()
    {
        base.DisposeSubscriptions();

        // The subscription is null in submit-only-on-Enter mode, which is why the null-tolerant
        // dispose is used.
        _productCodeTextChangedSubscription.DisposeIfNotNull();
        ViewModel.ProductInfoClickedEvent -= ViewModel_productInfoClicked;
    }

    protected override void OnPropertyChangedObsoleteInFuture(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ViewModel.Product))
        {
            // Clearing the product moves focus back to the text field. Setting a product resets
            // _lastProductText so that retyping any text searches again.
            if (ViewModel.Product == null)
            {
                _productAutoCompleteTextView.RequestFocus();
            }
            else
            {
                _lastProductText = null;
            }
        }
    }

    protected override List<TwoWayBindingPropertyChangedConfigurationModel> ConfigureExternalPropertyChangedBindings()
    {
        // Each entry pairs a bindable property name with the event of the same name plus "Changed"
        // declared below.
        return new()
        {
            new TwoWayBindingPropertyChangedConfigurationModel(nameof(Product), () => ProductChanged, false),
            new TwoWayBindingPropertyChangedConfigurationModel(nameof(OwnerId), () => OwnerIdChanged, false),
            new TwoWayBindingPropertyChangedConfigurationModel(nameof(AllowedProductsIds), () => AllowedProductsIdsChanged, false),
            new TwoWayBindingPropertyChangedConfigurationModel(nameof(IsOwnersSelectListVisible), () => IsOwnersSelectListVisibleChanged, false),
            new TwoWayBindingPropertyChangedConfigurationModel(nameof(ProductText), () => ProductTextChanged, false),
            new TwoWayBindingPropertyChangedConfigurationModel(nameof(TextEditDisabled), () => TextEditDisabledChanged, false),
            new TwoWayBindingPropertyChangedConfigurationModel(nameof(AutoCompleteDisabled), () => AutoCompleteDisabledChanged, false),
            new TwoWayBindingPropertyChangedConfigurationModel(nameof(SubmitOnlyOnEnterMode), () => SubmitOnlyOnEnterModeChanged, false),
            new TwoWayBindingPropertyChangedConfigurationModel(nameof(ProductValid), () => ProductValidChanged, false),
            new TwoWayBindingPropertyChangedConfigurationModel(nameof(WrongProduct), () => WrongProductChanged, false),
            new TwoWayBindingPropertyChangedConfigurationModel(nameof(ProductsCache), () => ProductsCacheChanged, false),
        };
    }

    protected override void OnConfigurationChanged(global::Android.Content.Res.Configuration newConfig)
    {
        // Reconfigures the text field through its manager whenever the device configuration
        // changes, before the base handling runs.
        _easyStorageEditTextConfigurationManager.ConfigureControlDepnedsOnPhysicalKeyboardInfo(newConfig);

        base.OnConfigurationChanged(newConfig);
    }

    protected override View GetViewToFocusWhenFocusRequested()
    {
        // The owner spinner wins only when focusOwnerSelectFirst was set and the spinner exists.
        // Otherwise the text field is used, and null is returned when neither view was found.
        if (_focusOwnerSelectFirst && _ownerSelectMvxSpinner != null)
        {
            return _ownerSelectMvxSpinner;
        }

        if (_productAutoCompleteTextView != null)
        {
            return _productAutoCompleteTextView;
        }

        return null;
    }

    protected override void ParseAttributes(Context context, IAttributeSet attrs)
    {
        if (context.Theme != null)
        {
            // The TypedArray is recycled in the finally block even if reading an attribute throws.
            TypedArray attributesRetriever = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.ProductsAutocompleteInputViewControl, 0, 0);

            try
            {
                _hintString = attributesRetriever.GetString(Resource.Styleable.ProductsAutocompleteInputViewControl_hintString);
                _hideValidationError = attributesRetriever.GetBoolean(Resource.Styleable.ProductsAutocompleteInputViewControl_hideValidationError, false);
                _submitOnlyOnEnterMode = attributesRetriever.GetBoolean(Resource.Styleable.ProductsAutocompleteInputViewControl_submitOnlyOnEnter, false);
                _includeProductQuantity = attributesRetriever.GetBoolean(Resource.Styleable.ProductsAutocompleteInputViewControl_includeProductQuantity, false);
                _showRememberSelectedItem = attributesRetriever.GetBoolean(Resource.Styleable.ProductsAutocompleteInputViewControl_rememberSelectedItem, false);

                // A missing or empty hint falls back to the localized default string.
                if (string.IsNullOrEmpty(_hintString))
                {
                    _hintString = context.GetString(Resource.String.k_StockProductsProductAutocamplateDefaultHint);
                }

                _isOwnersSelectListVisible = attributesRetriever.GetBoolean(Resource.Styleable.ProductsAutocompleteInputViewControl_ownersSelectVisible, false);
                _focusOwnerSelectFirst = attributesRetriever.GetBoolean(Resource.Styleable.ProductsAutocompleteInputViewControl_focusOwnerSelectFirst, false);
                // Unlike the other flags, this one defaults to true when the attribute is absent.
                _isProductDetailsBelowControlVisible = attributesRetriever.GetBoolean(Resource.Styleable.ProductsAutocompleteInputViewControl_productDetailsBelowControlVisible,
                    true);
            }
            finally
            {
                attributesRetriever.Recycle();
            }
        }
    }

    /// <summary>
    /// Opens an OK dialog showing details of the currently selected product, so ViewModel.Product
    /// must be non-null when the event fires. Nothing happens when there is no current top
    /// activity. The method awaits the task from Show and then the task that it yields. The dialog
    /// is disposed afterwards by the using declaration.
    /// </summary>
    private async void ViewModel_productInfoClicked(object sender, EventArgs e)
    {
        IDialogService dialogService = Mvx.IoCProvider.Resolve<IDialogService>();

        var currentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        if (currentActivity != null)
        {
            var viewModel = new ProductsProductDetailsMainViewModel(ViewModel.BaseClassAggregatedService);
            viewModel.Prepare(new ProductToDisplayModel { ProductId = ViewModel.Product.Id });

            var viewFragment = new ProductsProductDetailsMainViewFragment { DataContext = viewModel, IsVisibleInDialogFragment = true };

            using var dialog = await dialogService.CreateDialogWithFragmentOk("ProductInfoClickedDialog",
                viewFragment,
                _ => Task.CompletedTask,
                new DialogOptionsModel { FocusHandledByContentControls = true });

            await (await dialog.Show());
        }
    }

    public void Init()
    {
        ViewModel.InitModel();
    }

    /// <summary>
    /// Assumes the text field was found. It restores the input type that DisableTextControl
    /// replaced.
    /// </summary>
    public void EnableTextControl()
    {
        _productAutoCompleteTextView.InputType = InputTypes.TextVariationVisiblePassword;
    }

    public void DisableTextControl()
    {
        // InputTypes.Null removes the text input type from the field. This also assumes the field
        // was found.
        _productAutoCompleteTextView.InputType = InputTypes.Null;
    }

    #region TwoWayBindedPropertyMethods

    #region Product

    /// <summary>
    /// The properties below only forward to the view model, which holds all state. Each Changed
    /// event is the one registered for that property in ConfigureExternalPropertyChangedBindings.
    /// </summary>
    public event EventHandler ProductChanged;

    public ProductAutocompleteItemModel Product
    {
        get => ViewModel.Product;

        set
        {
            // Passes the incoming barcode (null when clearing) to the view model's scan-timing log
            // before the product is replaced.
            ViewModel.LogMultipleScansTooFast(value?.Barcode, nameof(ProductAutocompleteBaseControl<T>));

            ViewModel.Product = value;
            // Reset so the next typed text is always compared as new.
            _lastProductText = null;
        }
    }

    #endregion

    #region OwnerId

    public event EventHandler OwnerIdChanged;

    public Guid OwnerId
    {
        get => ViewModel.OwnerId;

        set => ViewModel.OwnerId = value;
    }

    #endregion

    #region AllowedProductsIds

    public event EventHandler AllowedProductsIdsChanged;

    public List<Guid> AllowedProductsIds
    {
        get => ViewModel.AllowedProductsIds;

        set => ViewModel.AllowedProductsIds = value;
    }

    #endregion

    #region IsOwnersSelectListVisible

    public event EventHandler IsOwnersSelectListVisibleChanged;

    public bool IsOwnersSelectListVisible
    {
        get => ViewModel.IsOwnersSelectListVisible;
        set => ViewModel.IsOwnersSelectListVisible = value;
    }

    #endregion

    #region ProductText

    public event EventHandler ProductTextChanged;

    public string ProductText
    {
        get => ViewModel.ProductText;

        set
        {
            // Writing the view's Text raises TextChanged, so when the throttled subscription
            // exists this value also feeds the search path. That path still applies its duplicate
            // and DisplayName checks.
            ViewModel.ProductText = value;

            if (_productAutoCompleteTextView != null)
            {
                _productAutoCompleteTextView.Text = value;
            }
        }
    }

    #endregion

    #region TextEditDisabled

    public event EventHandler TextEditDisabledChanged;

    public bool TextEditDisabled
    {
        get => ViewModel.TextEditDisabled;

        set => ViewModel.TextEditDisabled = value;
    }

    #endregion

    #region AutoCompleteDisabled

    public event EventHandler AutoCompleteDisabledChanged;

    public bool AutoCompleteDisabled
    {
        get => ViewModel.AutoCompleteDisabled;

        set => ViewModel.AutoCompleteDisabled = value;
    }

    #endregion

    #region SubmitOnlyOnEnterMode

    public event EventHandler SubmitOnlyOnEnterModeChanged;

    public bool SubmitOnlyOnEnterMode
    {
        get => ViewModel.SubmitOnlyOnEnterMode;

        set => ViewModel.SubmitOnlyOnEnterMode = value;
    }

    #endregion

    #region WrongProduct

    public event EventHandler WrongProductChanged;

    public string WrongProduct
    {
        get => ViewModel.WrongProduct;

        set => ViewModel.WrongProduct = value;
    }

    #endregion

    #region ProductValid

    public event EventHandler ProductValidChanged;

    public bool? ProductValid
    {
        get => ViewModel.ProductValid;

        set => ViewModel.ProductValid = value;
    }

    #endregion

    #region ProductsCache

    public event EventHandler ProductsCacheChanged;

    public MvxObservableCollection<ProductAutocompleteItemModel> ProductsCache
    {
        get => ViewModel.ProductsCache;

        set => ViewModel.ProductsCache = value;
    }

    #endregion

    #region IncludeProductQuantity

    /// <summary>
    /// Unlike the properties above, this has no Changed event and no entry in the binding list. It
    /// is also overwritten from the XML attribute in FindAndConfigureControls.
    /// </summary>
    public bool IncludeProductQuantity
    {
        get => ViewModel.IncludeProductQuantity;

        set => ViewModel.IncludeProductQuantity = value;
    }

    #endregion

    #endregion
}
