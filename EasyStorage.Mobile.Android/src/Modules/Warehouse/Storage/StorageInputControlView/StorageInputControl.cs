using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reactive;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Common.Modules.Warehouse.Zone;
using EasyStorage.Mobile.Android.Infrastructure.BaseControl;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Infrastructure.Consts;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.Listeners;
using EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StorageInputControlView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StoragesView.ViewModels;
using MvvmCross;
using MvvmCross.Platforms.Android;
// ReSharper disable InconsistentNaming

namespace EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StorageInputControlView
{
    public class StorageInputControl : BaseBindableControl<StorageInputControlViewModel>
    {
        #region Private fields

        private bool _disableContainers;
        private EasyStorageEditText                                  _location;
        private IObservable<EventPattern<EventArgs>>                 _storageCodeChangedObservable;
        private IDisposable                                          _storageCodeChangedSubscription;
        private string                                               _hintString;
        private bool                                                 _disableLocations;
        private bool                                                 _showRememberSelectedItem;
        private string                                               _validationErrorText;
        private TextView                                             _validationError;
        private InputOnEnterKeyToDismissListener                     _onEnterKeyToDismissListener;

        #endregion

        #region Constructor

        public StorageInputControl(Context context, IAttributeSet attrs) : base(context, attrs, Resource.Layout.StorageInputViewControl)
        {
        }

        #endregion

        #region Protected methods

        protected override void FindAndConfigureControls()
        {
            _location =
                Content.FindViewById<EasyStorageEditText>(Resource.Id.StorageInputViewControlNumericInputEditText);
            _validationError =
                Content.FindViewById<TextView>(Resource.Id.StorageInputViewControlNumericInputTextInputLayout);

            if (_disableLocations)
            {
                if (Content.Context != null)
                {
                    _hintString = string.IsNullOrEmpty(_hintString) ? Content.Context.GetString(Resource.String.Hint_Container) : _hintString;
                }
            }
            else if (Content.Context != null)
            {
                _hintString = string.IsNullOrEmpty(_hintString) ? Content.Context.GetString(Resource.String.Hint_Storage_Location) : _hintString;
            }

            if (_showRememberSelectedItem)
            {
                var layout = Content.FindViewById<LinearLayout>(Resource.Id.StorageInputViewControlRememberStorageLinLayout);

                if (layout != null)
                {
                    layout.Visibility = ViewStates.Visible;
                }
            }

            if (_location != null)
            {
                _location.Hint = _hintString;

                if (_validationError != null)
                {
                    _validationError.Text = _validationErrorText;
                }

                _onEnterKeyToDismissListener = new InputOnEnterKeyToDismissListener();
                _location.SetOnKeyListener(_onEnterKeyToDismissListener);
            }

            StorageCodeColor = Color.White;

            ViewModel.DisableContainers = _disableContainers;
            ViewModel.DisableLocations = _disableLocations;
        }

        protected override View GetViewToFocusWhenFocusRequested()
        {
            return _location;
        }
        
        protected override void ConfigureSubscriptions()
        {
            _storageCodeChangedObservable =
                Observable.FromEventPattern<EventHandler, EventArgs>(h => StorageCodeChanged += h, h => StorageCodeChanged -= h);

            _storageCodeChangedSubscription = _storageCodeChangedObservable
                .Throttle(UiConstants.DefaultValidationThrottle)
                .ObserveOn(global::Android.App.Application.SynchronizationContext)
                .Subscribe(async e =>
                {
                    if (!string.IsNullOrWhiteSpace(ViewModel.StorageCode))
                    {
                        if (ViewModel.StorageCode != ViewModel.Storage?.Barcode)
                        {
                            var _ = await ViewModel.GetAndValidateStorage();
                        }
                    }
                    else
                    {
                        ViewModel.Storage = null;
                        ViewModel.StorageValidationErrorCode = null;
                    }

                    ViewModel.IsInfoIconVisible = ViewModel.Storage != null;
                });

            ViewModel.StorageInfoClickedEvent += ViewModel_StorageInfoClicked;
        }
        
        protected override void DisposeSubscriptions()
        {
            base.DisposeSubscriptions();
            
            _storageCodeChangedSubscription.DisposeIfNotNull();
        }

        protected override void OnPropertyChangedObsoleteInFuture(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.StorageValidationErrorCode))
            {
                _validationError.Text                      = ViewModel.StorageValidationErrorCode;
                _validationErrorText                       = ViewModel.StorageValidationErrorCode;
            }
        }

        protected override void ParseAttributes(Context context, IAttributeSet attrs)
        {
            if (context.Theme is { })
            {
                var array = context.Theme.ObtainStyledAttributes
                (
                    attrs,
                    Resource.Styleable.StorageInputViewControl,
                    0, 0
                );

                try
                {
                    _hintString = array.GetString(Resource.Styleable.StorageInputViewControl_hintString);
                    _disableContainers = array.GetBoolean(Resource.Styleable.StorageInputViewControl_disableContainers, false);
                    _disableLocations = array.GetBoolean(Resource.Styleable.StorageInputViewControl_disableLocations, false);
                    _showRememberSelectedItem = array.GetBoolean(Resource.Styleable.StorageInputViewControl_showRememberSelectedItem, false);
                }
                finally
                {
                    array.Recycle();
                }
            }
        }

        protected override List<TwoWayBindingPropertyChangedConfigurationModel> ConfigureExternalPropertyChangedBindings()
        {
            return new()
            {
                new TwoWayBindingPropertyChangedConfigurationModel(nameof(Storage), () => StorageChanged),
                new TwoWayBindingPropertyChangedConfigurationModel(nameof(AllowedZoneTypesByStorageType), () => AllowedZoneTypesByStorageTypeChanged),
                new TwoWayBindingPropertyChangedConfigurationModel(nameof(AllowedStorageTypesInZoneByStorageType), () => AllowedStorageTypesInZoneByStorageTypeChanged),
                new TwoWayBindingPropertyChangedConfigurationModel(nameof(DisabledZoneTypes), () => DisabledZoneTypesChanged),
                new TwoWayBindingPropertyChangedConfigurationModel(nameof(AllowedZoneIds), () => AllowedZoneIdsChanged),
                new TwoWayBindingPropertyChangedConfigurationModel(nameof(AllowedStorageIds), () => AllowedStorageIdsChanged),
                new TwoWayBindingPropertyChangedConfigurationModel(nameof(AllowedWarehouseIds), () => AllowedWarehouseIdsChanged),
                new TwoWayBindingPropertyChangedConfigurationModel(nameof(DisabledWarehouseIds), () => DisabledWarehouseIdsChanged),
                new TwoWayBindingPropertyChangedConfigurationModel(nameof(DisableLockedStorage), () => DisableLockedStorageChanged),
                new TwoWayBindingPropertyChangedConfigurationModel(nameof(AllowedOwnerIds), () => AllowedOwnerIdsChanged),
                new TwoWayBindingPropertyChangedConfigurationModel(nameof(LocationCode), () => LocationCodeChanged),
                new TwoWayBindingPropertyChangedConfigurationModel(nameof(StorageCode), () => StorageCodeChanged),
                new TwoWayBindingPropertyChangedConfigurationModel(nameof(StoragesCache), () => StoragesCacheChanged),
                new TwoWayBindingPropertyChangedConfigurationModel(nameof(AllowLocationsOnlyWhenInShelfZone), () => AllowLocationsOnlyWhenInShelfZoneChanged),
                new TwoWayBindingPropertyChangedConfigurationModel(nameof(StorageCodeColor), () => StorageCodeColorChanged),
            };
        }

        private void ViewModel_StorageInfoClicked(object sender, EventArgs e)
        {
            Task.Run(async () =>
            {
                var dialogService = Mvx.IoCProvider.Resolve<IDialogService>();
                var activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
                if (activity == null) 
                    return;
                
                object fragment = null;

                if (ViewModel.Storage.StorageTypeId == StorageType.Container)
                {
                    var viewModel = new StorageInputControlContainerDetailsViewModel(ViewModel.BaseClassAggregatedService);
                    viewModel.Prepare(new StorageDetailsModel
                    {
                        Id = ViewModel.Storage.Id,
                        StorageType = ViewModel.Storage.StorageTypeId,
                        ContainerBarcode = ViewModel.Storage.Barcode,
                        LocationBarcode = ViewModel.Storage.LocationBarcode,
                        IsLocked = false
                    });

                    fragment = new Fragments.StorageInputControlContainerDetailsViewFragment { DataContext = viewModel, IsVisibleInDialogFragment = true };
                }
                else if (ViewModel.Storage.StorageTypeId == StorageType.Location)
                {
                    var viewModel = new StorageDetailsViewModel(ViewModel.BaseClassAggregatedService);
                    viewModel.Prepare(new StorageDetailsModel
                    {
                        Id = ViewModel.Storage.Id,
                        StorageType = ViewModel.Storage.StorageTypeId,
                        LocationBarcode = ViewModel.Storage.Barcode,
                        IsLocked = false
                    });

                    fragment = new StoragesView.Fragments.StorageDetailsViewFragment { DataContext = viewModel, IsVisibleInDialogFragment = true };
                }

                if (fragment != null)
                {
                    using var dialog = await dialogService.CreateDialogWithFragmentOk("StorageInfoDialog", fragment, _ => Task.CompletedTask,
                        new DialogOptionsModel
                        {
                            FocusHandledByContentControls = true
                        });

                    await await dialog.Show();
                }
            }).LogExceptionIfAny(ServiceLocator.LoggerServiceFactory);
        }

        #endregion

        #region Public methods

        public void Init()
        {
            ViewModel.InitModel();
        }

        #endregion

        #region Custom accessible properties

        public event EventHandler StorageChanged;
        /// <summary>
        /// To avoid boxing, MvvmCrossToJavaWrapper or other problems when trying to use this property it is recommended to attach this class bindings in a way
        /// that these problems can be avoided. Sample bindings in a fragment:
        /// Warehouse:StorageChanged="{Binding Storage}"
        /// app:Storage="{Binding OrderOperationWarehouseInput.Storage}"
        /// !!! Additional bindings on top of default TwoWay are OncePerBinding and :ChangeListener="{Binding (Name of property within StorageModel)}", sample:
        /// Warehouse:ChangeListener="{Binding Quantity}"
        /// !!! Bindings order is important here (to make this property work correctly - just a sample that is working) !!!
        /// </summary>
        public StorageFullModel Storage { get => ViewModel.Storage; set => ViewModel.SetStorageExternal(value); }

        public event EventHandler AllowedZoneTypesByStorageTypeChanged;
        public Dictionary<StorageType, List<ZoneType>> AllowedZoneTypesByStorageType { get => ViewModel.AllowedZoneTypesByStorageType; set => ViewModel.AllowedZoneTypesByStorageType = value; }

        public event EventHandler AllowedStorageTypesInZoneByStorageTypeChanged;
        public Dictionary<StorageType, List<StorageTypeInZone>> AllowedStorageTypesInZoneByStorageType { get => ViewModel.AllowedStorageTypesInZoneByStorageType; set => ViewModel.AllowedStorageTypesInZoneByStorageType = value; }

        public event EventHandler DisabledZoneTypesChanged;
        public List<ZoneType> DisabledZoneTypes { get => ViewModel.DisabledZoneTypes; set => ViewModel.DisabledZoneTypes = value; }

        public event EventHandler AllowedZoneIdsChanged;
        public List<int> AllowedZoneIds { get => ViewModel.AllowedZoneIds; set => ViewModel.AllowedZoneIds = value; }

        public event EventHandler AllowedStorageIdsChanged;
        public List<Guid> AllowedStorageIds { get => ViewModel.AllowedStorageIds; set => ViewModel.AllowedStorageIds = value; }

        public event EventHandler AllowedWarehouseIdsChanged;
        public List<Guid> AllowedWarehouseIds { get => ViewModel.AllowedWarehouseIds; set => ViewModel.AllowedWarehouseIds = value; }

        public event EventHandler DisabledWarehouseIdsChanged;
        public List<Guid> DisabledWarehouseIds { get => ViewModel.DisabledWarehouseIds; set => ViewModel.DisabledWarehouseIds = value; }

        public event EventHandler DisableLockedStorageChanged;
        public bool DisableLockedStorage { get => ViewModel.DisableLockedStorage; set => ViewModel.DisableLockedStorage = value; }
        
        public event EventHandler AllowedOwnerIdsChanged;
        public List<Guid> AllowedOwnerIds { get => ViewModel.AllowedOwnerIds; set => ViewModel.AllowedOwnerIds = value; }

        public event EventHandler LocationCodeChanged;
        public string LocationCode { get => ViewModel.LocationCode; set => ViewModel.LocationCode = value; }

        /// <summary>
        /// Property can be used as a OneWayToSource to send data back. You also have the advantage that it does not matter how you select a storage - manually or just scan the barcode.
        /// Sometimes you might prefer to handle validation on your own. Be sure, that then you validate whole code - if the code is not valid, just set "StorageCode" to null.
        /// </summary>
        public event EventHandler StorageCodeChanged;
        public string StorageCode { get => ViewModel.StorageCode; set => ViewModel.StorageCode = value; }
        
        public event EventHandler StoragesCacheChanged;
        public List<StorageFullModel> StoragesCache { get => ViewModel.StoragesCache; set => ViewModel.StoragesCache = value; }

        public event EventHandler AllowLocationsOnlyWhenInShelfZoneChanged;
        public bool AllowLocationsOnlyWhenInShelfZone { get => ViewModel.AllowLocationsOnlyWhenInShelfZone; set => ViewModel.AllowLocationsOnlyWhenInShelfZone = value; }

        public event EventHandler StorageCodeColorChanged;
        public Color StorageCodeColor { get => ViewModel.StorageCodeColor; set => ViewModel.StorageCodeColor = value; }
        
        /// <summary>
        /// Set the func when you need to override the default storage get behaviour.
        /// </summary>
        public Func<string, string, Task<StorageFullModel>> CustomStorageGet { get => ViewModel.CustomStorageGet; set => ViewModel.CustomStorageGet = value; }
        /// <summary>
        /// Set the func when you need to override the default storage validation behaviour.
        /// </summary>
        public Func<StorageFullModel, Task<(StorageFullModel storage, string validationErrorCode)>> CustomStorageValidation { get => ViewModel.CustomStorageValidation; set => ViewModel.CustomStorageValidation = value; }

        #endregion
    }
}
