/*
 * A view model behind a storage input field holds the scanned code, turns it into a
 * StorageFullModel, checks it against restrictions the host can set, and exposes the outcome to
 * bindings. The host sets the restriction lists, flags and optional delegates, calls InitModel
 * when the view loads, then calls GetAndValidateStorage after a code is entered. GetStorage looks
 * in StoragesCache first, then asks the custom getter or the mobile API.
 * ValidateStorageAndSetStorage turns a rejected storage into null and passes the result to
 * SetStorageWithRelatedProperties, which sets Storage, StorageCodeValid and IsInfoIconVisible.
 * SetStorageExternal and ClearStorage also change the same state.
 */
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Common.Modules.Warehouse.Zone;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageInputControlView;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StorageInputControlView.ViewModels
{
    /// <summary>
    /// Restrictions set to null or left empty impose nothing, so a freshly created instance accepts
    /// any storage the lookup returns.
    /// </summary>
    public class StorageInputControlViewModel : BaseViewModel
    {
        //Properties:
        private string _storageCode;
        /// <summary>
        /// Už automaticky ošetrený pomocou metódy GetScannedCodeIfContainsMarkers
        /// </summary>
        public string StorageCode
        {
            get { return _storageCode; }
            set
            {
                // The field holds the output of GetScannedCodeIfContainsMarkers, not the raw
                // value, so reading the property back can differ from what was assigned.
                // GetStorage and the not-found check both use this processed value.
                SetProperty(ref _storageCode, value.GetScannedCodeIfContainsMarkers());
            }
        }
        private Color _storageCodeColor = Color.White;
        public Color StorageCodeColor
        {
            get { return _storageCodeColor; }
            set { SetProperty(ref _storageCodeColor, value); }
        }
        private StorageFullModel _storage; 
        public StorageFullModel Storage
        {
            get { return _storage; }
            set { SetProperty(ref _storage, value); }
        }
        private string _storageBarcode;
        public string StorageBarcode
        {
            get { return _storageBarcode; }
            set { SetProperty(ref _storageBarcode, value); }
        }
        /// <summary>
        /// Plain auto-properties without change notification. GetStorage reads them after the
        /// lookup, so a blocked kind of storage comes back as null and is then reported as not
        /// found.
        /// </summary>
        public bool DisableLocations { get; set; }
        public bool DisableContainers { get; set; }
        private bool? _storageCodeValid;
        /// <summary>
        /// Three states: null after clearing, and true or false once
        /// SetStorageWithRelatedProperties has run. ValidateStorageAndSetStorage returns it and
        /// treats null as false.
        /// </summary>
        public bool? StorageCodeValid
        {
            get { return _storageCodeValid; }
            set { SetProperty(ref _storageCodeValid, value); }
        }
        private string _storageValidationErrorCode;
        /// <summary>
        /// Holds a message text, either a localized string from the validation rules or the custom
        /// validator's own message.
        /// </summary>
        public string StorageValidationErrorCode
        {
            get { return _storageValidationErrorCode; }
            set { SetProperty(ref _storageValidationErrorCode, value); }
        }
        private bool? _customStorageCodeValid;
        /// <summary>
        /// In this class it is only ever set to true, by ClearStorage.
        /// </summary>
        public bool? CustomStorageCodeValid
        {
            get { return _customStorageCodeValid; }
            set { SetProperty(ref _customStorageCodeValid, value); }
        }
        private List<Guid> _allowedStorageIds;
        /// <summary>
        /// Kolekcia ID povolených skladovacích miest, ak je naplnená
        /// </summary>
        public List<Guid> AllowedStorageIds
        {
            // Checked against the storage's Id only when the list is non-null and non-empty.
            get { return _allowedStorageIds; }
            set { SetProperty(ref _allowedStorageIds, value); }
        }
        private List<int> _allowedZoneIds;
        /// <summary>
        /// Kolekcia ID povolených zón, ak je naplnená
        /// </summary>
        public List<int> AllowedZoneIds
        {
            get { return _allowedZoneIds; }
            set { SetProperty(ref _allowedZoneIds, value); }
        }
        private Dictionary<StorageType, List<ZoneType>> _allowedZoneTypesByStorageType;
        /// <summary>
        /// Applies only to storage types present as keys, and only when the storage has a
        /// ZoneTypeId. A storage whose type has no key passes this rule.
        /// </summary>
        public Dictionary<StorageType, List<ZoneType>> AllowedZoneTypesByStorageType
        {
            get { return _allowedZoneTypesByStorageType; }
            set { SetProperty(ref _allowedZoneTypesByStorageType, value); }
        }
        private Dictionary<StorageType, List<EasyStorage.Common.Modules.Warehouse.Storage.StorageTypeInZone>> _allowedStorageTypesInZoneByStorageType;
        /// <summary>
        /// For a key whose list is null the rule is skipped. For a key whose list is empty, every
        /// storage of that type is rejected, because All over an empty list is true.
        /// </summary>
        public Dictionary<StorageType, List<EasyStorage.Common.Modules.Warehouse.Storage.StorageTypeInZone>> AllowedStorageTypesInZoneByStorageType
        {
            get { return _allowedStorageTypesInZoneByStorageType; }
            set { SetProperty(ref _allowedStorageTypesInZoneByStorageType, value); }
        }
        private List<ZoneType> _disabledZoneTypes;
        /// <summary>
        /// Kolekcia zakázaných typov zón, ak je naplnená
        /// </summary>
        public List<ZoneType> DisabledZoneTypes
        {
            // Rejects a storage whose non-null ZoneTypeId is in the list. A storage with no zone
            // type passes.
            get { return _disabledZoneTypes; }
            set { SetProperty(ref _disabledZoneTypes, value); }
        }
        private List<Guid> _allowedWarehouseIds;
        /// <summary>
        /// Kolekcia ID povolených Warehouse, ak je naplnená
        /// </summary>
        public List<Guid> AllowedWarehouseIds
        {
            get { return _allowedWarehouseIds; }
            set { SetProperty(ref _allowedWarehouseIds, value); }
        }
        private List<Guid> _disabledWarehouseIds;
        /// <summary>
        /// Kolekcia ID zakázaných Warehouse, ak je naplnená
        /// </summary>
        public List<Guid> DisabledWarehouseIds
        {
            get { return _disabledWarehouseIds; }
            set { SetProperty(ref _disabledWarehouseIds, value); }
        }
        private bool _disableLockedStorage;
        /// <summary>
        /// Určuje, či zablokovať načítanie uzamknutého skladovacieho miesta
        /// </summary>
        public bool DisableLockedStorage
        {
            // Only acts together with the storage's IsLocked flag, checked last among the built-in
            // rules.
            get { return _disableLockedStorage; }
            set { SetProperty(ref _disableLockedStorage, value); }
        }
        private string _locationCode;
        public string LocationCode
        {
            get { return _locationCode; }
            // Passed with the code to the custom getter or the API request. The cache lookup
            // ignores it.
            set { SetProperty(ref _locationCode, value); }
        }
        private List<StorageFullModel> _storagesCache;
        /// <summary>
        /// Naplnenie zoznamu skladov, ktoré sú už načítané v pamäti. Riešenie NEMelvibex offline používania
        /// </summary>
        public List<StorageFullModel> StoragesCache
        {
            // Searched by exact barcode before any remote or custom lookup.
            get { return _storagesCache; }
            set { SetProperty(ref _storagesCache, value); }
        }
        private bool _isLocation;
        public bool IsLocation
        {
            get { return _isLocation; }
            set { SetProperty(ref _isLocation, value); }
        }
        private string _locationBarcodeWithWarehouseShortName;
        public string LocationBarcodeWithWarehouseShortName
        {
            get { return _locationBarcodeWithWarehouseShortName; }
            set { SetProperty(ref _locationBarcodeWithWarehouseShortName, value); }
        }
        private List<Guid> _allowedOwnerIds;
        /// <summary>
        /// Zoznam vlastníkov, pre ktorých je možné výberť skladovacie miesto, prípadne pokračovať ďalej.
        /// </summary>
        public List<Guid> AllowedOwnerIds
        {
            get { return _allowedOwnerIds; }
            set { SetProperty(ref _allowedOwnerIds, value); }
        }
        /// <summary>
        /// When true, a location is accepted only in a Shelf or ParallelShelf zone. Non-location
        /// storages are not affected.
        /// </summary>
        public bool AllowLocationsOnlyWhenInShelfZone { get; set; }
        private bool _isInfoIconVisible;
        public bool IsInfoIconVisible
        {
            get { return _isInfoIconVisible; }
            set { SetProperty(ref _isInfoIconVisible, value); }
        }
        //Events:
        //Event na handle-ovanie kliknutia na ikonu info pri poli SK
        public event EventHandler StorageInfoClickedEvent;
        private ICommand _storageInfoClick;
        public ICommand StorageInfoClick
        {
            get
            {
                // A new command is created on every read and replaces the backing field, so two
                // reads return different instances.
                _storageInfoClick = new MvxCommand(StorageInfoClickHandler);

                return _storageInfoClick;
            }
        }
        //Funkcia na zavolanie udalosti o kliknutí na ikonu info pri poli SK
        private void StorageInfoClickHandler()
        {
            // Without subscribers the click does nothing.
            StorageInfoClickedEvent?.Invoke(this, EventArgs.Empty);
        }
        private ICommand _clearStorageInformation;
        public ICommand ClearStorageInformation
        {
            get
            {
                // Same pattern as StorageInfoClick: a fresh command on every read, and it runs
                // ClearStorage without regard to RememberSelectedItem.
                _clearStorageInformation = new MvxCommand(ClearStorageInformationHandler);

                return _clearStorageInformation;
            }
        }

        //Functions:
        public Func<string, string, Task<StorageFullModel>> CustomStorageGet { get; set; }
        /// <summary>
        /// Returns a replacement storage and a message. A message that is not blank rejects the
        /// storage and becomes StorageValidationErrorCode.
        /// </summary>
        public Func<StorageFullModel, Task<(StorageFullModel, string)>> CustomStorageValidation { get; set; }
        public StorageInputControlViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService) { }
        private ICommand _toggleRememberSelectedItem;
        public ICommand ToggleRememberSelectedItem
        {
            get { 
                // Flips the flag that CanStorageBeCleared reads, so it decides whether the next
                // InitModel keeps the current selection.
                _toggleRememberSelectedItem = new MvxCommand(() => {
                    RememberSelectedItem = !RememberSelectedItem;
                });
                return _toggleRememberSelectedItem; 
            }
        }
        private bool _rememberSelectedItem;
        public bool RememberSelectedItem
        {
            get { return _rememberSelectedItem; }
            set { SetProperty(ref _rememberSelectedItem, value); }
        }
        /// <summary>
        /// Metóda na inicializáciu kontroly, namiesto toho, aby to bolo automatické v ViewDidLoad view-u, ktorý obsahuje túto kontrolu.
        /// </summary>
        public void InitModel()
        {
            // Unlike the clear command, this respects RememberSelectedItem, so a remembered
            // selection survives reinitialisation.
            if (CanStorageBeCleared())
            {
                ClearStorage();
            }
        }
        private bool CanStorageBeCleared()
        {
            // For example, with RememberSelectedItem true and a Storage loaded this returns false
            // and nothing is cleared. With RememberSelectedItem true but Storage null it returns
            // true.
            return !RememberSelectedItem || Storage == null;
        }
        private void ClearStorage()
        {
            // Resets what the user sees and the validation state. StorageValidationErrorCode,
            // IsLocation, StorageBarcode and LocationBarcodeWithWarehouseShortName keep their
            // previous values.
            Storage = null;
            StorageCode = null;
            StorageCodeValid = null;
            CustomStorageCodeValid = true;
            IsInfoIconVisible = false;
        }
        private void ClearStorageInformationHandler()
        {
            ClearStorage();
        }
        /// <summary>
        /// Funkcia verejná na volanie kontrolera
        /// </summary>
        /// <returns></returns>
        public async Task<bool> GetAndValidateStorage()
        {
            // The lookup runs outside the try block in ValidateStorageAndSetStorage, so exceptions
            // from the cache, the custom getter or the API client reach the caller instead of
            // being logged.
            var result = await GetStorage(StorageCode);

            return await ValidateStorageAndSetStorage(result);
        }
        public async Task<bool> ValidateStorageAndSetStorage(StorageFullModel storageToSet)
        {
            try
            {
                // Starts as the input and becomes null as soon as any rule fails. Whatever it
                // holds at the end is what gets set.
                var storageToSetValidated = storageToSet;
                string customStorageValidationMessage = null;
                //Vyžiadanie custom validácie
                if (CustomStorageValidation != null)
                {
                    // Item1 replaces the candidate even when the message is blank, but the
                    // built-in rules below still inspect the original storageToSet.
                    var customStorageValidationResult = await CustomStorageValidation(storageToSet);
                    storageToSetValidated = customStorageValidationResult.Item1;
                    customStorageValidationMessage = customStorageValidationResult.Item2;
                }
                //Skontrolovať správu z custom validácie
                if (string.IsNullOrWhiteSpace(customStorageValidationMessage))
                {
                    if (storageToSet != null)
                    {
                        if (AllowedStorageIds != null && AllowedStorageIds.Any() && !AllowedStorageIds.Contains(storageToSet.Id))
                        {
                            storageToSetValidated = null;
                            StorageValidationErrorCode = BaseClassAggregatedService.LocalizationService.GetString("storage_input_error_storage_not_allowed");
                        }
                        if (AllowedZoneIds != null && AllowedZoneIds.Any() && !AllowedZoneIds.Contains(storageToSet.ZoneId))
                        {
                            storageToSetValidated = null;
                            StorageValidationErrorCode = BaseClassAggregatedService.LocalizationService.GetString("storage_input_error_storage_not_allowed");
                        }
                        // All four conditions must hold before the zone type is compared, so a
                        // missing key or a null ZoneTypeId lets the storage through.
                        if (AllowedZoneTypesByStorageType != null && AllowedZoneTypesByStorageType.Any() &&
                            AllowedZoneTypesByStorageType.ContainsKey(storageToSet.StorageTypeId) &&
                            storageToSet.ZoneTypeId != null &&
                            !AllowedZoneTypesByStorageType[storageToSet.StorageTypeId].Contains(storageToSet.ZoneTypeId.Value))
                        {
                            storageToSetValidated = null;
                            StorageValidationErrorCode = BaseClassAggregatedService.LocalizationService.GetString("storage_input_error_storage_not_allowed");
                        }
                        if (AllowedStorageTypesInZoneByStorageType != null && AllowedStorageTypesInZoneByStorageType.Any() &&
                            AllowedStorageTypesInZoneByStorageType.ContainsKey(storageToSet.StorageTypeId) &&
                            AllowedStorageTypesInZoneByStorageType[storageToSet.StorageTypeId] != null &&
                            AllowedStorageTypesInZoneByStorageType[storageToSet.StorageTypeId].All(t => t != storageToSet.ZoneStorageTypeInZoneId))
                        {
                            storageToSetValidated = null;
                            StorageValidationErrorCode = BaseClassAggregatedService.LocalizationService.GetString("storage_input_error_storage_not_allowed");
                        }
                        if (DisabledZoneTypes != null && DisabledZoneTypes.Any() &&
                            storageToSet.ZoneTypeId != null &&
                            DisabledZoneTypes.Contains(storageToSet.ZoneTypeId.Value))
                        {
                            storageToSetValidated = null;
                            StorageValidationErrorCode = BaseClassAggregatedService.LocalizationService.GetString("storage_input_error_storage_zone_type_not_allowed");
                        }
                        if (AllowedWarehouseIds != null && AllowedWarehouseIds.Any() && !AllowedWarehouseIds.Contains(storageToSet.WarehouseId))
                        {
                            storageToSetValidated = null;
                            StorageValidationErrorCode = BaseClassAggregatedService.LocalizationService.GetString("storage_input_error_warehouse_not_allowed");
                        }
                        if (DisabledWarehouseIds != null && DisabledWarehouseIds.Any() && DisabledWarehouseIds.Contains(storageToSet.WarehouseId))
                        {
                            storageToSetValidated = null;
                            StorageValidationErrorCode = BaseClassAggregatedService.LocalizationService.GetString("storage_input_error_warehouse_not_allowed");
                        }
                        //Pri IsLocation a nastavení povoliť načítanie iba lokácií v Shelf zóne
                        if (storageToSet.IsLocation == true && AllowLocationsOnlyWhenInShelfZone)
                        {
                            // A null ZoneStorageTypeInZoneId also matches this negated pattern, so
                            // a location with no zone storage type is rejected.
                            if (storageToSet.ZoneStorageTypeInZoneId is not (StorageTypeInZone.Shelf or StorageTypeInZone.ParallelShelf))
                            {
                                storageToSetValidated = null;
                                StorageValidationErrorCode = BaseClassAggregatedService.LocalizationService.GetString("storage_input_error_location_not_in_shelf_zone_error");
                            }
                        }
                        // Compares the storage's OwnerId with the allowed owners. An empty list
                        // allows every owner.
                        if (AllowedOwnerIds != null && AllowedOwnerIds.Any() && !AllowedOwnerIds.Contains(storageToSet.OwnerId))
                        {
                            storageToSetValidated = null;
                            StorageValidationErrorCode = BaseClassAggregatedService.LocalizationService.GetString("storage_input_error_owner_not_same");
                        }
                        if (storageToSet.IsLocked && DisableLockedStorage)
                        {
                            storageToSetValidated = null;
                            StorageValidationErrorCode = BaseClassAggregatedService.LocalizationService.GetString("storage_input_error_storage_is_locked");
                        }
                    }
                    //Ak storageToSet je null, a zároveň je aj zadaný kód skladu, tak ukázať chybovú hlášku,
                    else if (!string.IsNullOrWhiteSpace(StorageCode))
                    {
                        // When StorageCode is blank no message is set, but the method still
                        // returns false, because SetStorageWithRelatedProperties receives null.
                        StorageValidationErrorCode = BaseClassAggregatedService.LocalizationService.GetString("storage_input_error_storage_not_found");
                    }
                }
                //else -> Inak ak je správa od custom validácie, tak sa validovaný SK nastaví na null, a nastaví sa jej chybová hláška
                else
                {
                    // The custom message overrides all built-in checks, which are skipped entirely
                    // in this branch.
                    storageToSetValidated = null;
                    StorageValidationErrorCode = customStorageValidationMessage;
                }
                // This call writes StorageCodeValid, so the value returned on the next line
                // reflects the storage just set or cleared.
                SetStorageWithRelatedProperties(storageToSetValidated);
                return StorageCodeValid ?? false;
            }
            catch (Exception ex)
            {
                // On an exception the state is left unchanged from before the call and the caller
                // only sees false.
                BaseClassAggregatedService.LoggerService.CreateEvent($"{ex.Message}").AddException(ex).LogError();
                return false;
            }
        }
        public void SetStorageExternal(StorageFullModel selectedStorage)
        {
            // The storage is set first. StorageCode then takes its barcode through the processing
            // setter, and a null selection sets the code to null.
            SetStorageWithRelatedProperties(selectedStorage);
            StorageCode = selectedStorage?.Barcode;
        }
        public void SetStorageWithRelatedProperties(StorageFullModel selectedStorage)
        {
            //Menić iba vtedy, ak zadany skladovaci kod sa lisi od toho, ktory je momentalne v kontrole, alebo ak je zadany null, alebo ak je v kontrole null hodnota
            if (Storage == null || selectedStorage == null || Storage?.Id != selectedStorage.Id)
            {
                Storage = selectedStorage;
                if (Storage != null)
                {
                    // These derived properties are only written for a non-null storage. Setting
                    // null leaves their old values in place.
                    IsLocation = Storage.IsLocation == true;
                    // Null when both warehouse names are blank. Otherwise the short name is used
                    // unless it is null, in which case the full name is used.
                    LocationBarcodeWithWarehouseShortName = string.IsNullOrWhiteSpace(Storage.WarehouseShortName) && string.IsNullOrWhiteSpace(Storage.WarehouseName) ? null : new StorageDisplay(Storage.LocationBarcode, Storage.WarehouseShortName ?? Storage.WarehouseName, Storage.OwnerReference).FormatDisplayName();
                    StorageBarcode = Storage.Barcode;
                }
            }
            // Valid and info-icon visible both follow purely from whether a storage is now held,
            // not from the rules that ran before.
            StorageCodeValid = Storage != null;
            IsInfoIconVisible = Storage != null;
        }
        private async Task<StorageFullModel> GetStorage(string code)
        {
            // A null or empty code skips every lookup and returns null.
            if (!string.IsNullOrEmpty(code))
            {
                // SingleOrDefault throws when two cached storages share the barcode, and that
                // exception escapes GetAndValidateStorage.
                var storage = StoragesCache?.SingleOrDefault(s => s.Barcode == code);

                if (storage == null)
                {
                    if (CustomStorageGet != null)
                    {
                        storage = await CustomStorageGet(code, LocationCode);
                    }
                    else
                    {
                        // Used only when the storage is missing from the cache and no
                        // CustomStorageGet is set. The request carries both the code and
                        // LocationCode.
                        var apiClient = BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient();
                        var apiResult = await apiClient.Execute(new GetStorageRequest(code, LocationCode));
                        // An unsuccessful call or a response without a storage leaves storage
                        // null. No message is set here; the not-found text comes later from
                        // validation.
                        if (apiResult.Success)
                        {
                            if (apiResult.ResponseData?.Storage is var responseStorage && responseStorage != null)
                            {
                                // Copies the response fields one by one into the mobile model, so
                                // a field not listed here stays at its default.
                                storage = new StorageFullModel()
                                {
                                    Id = responseStorage.Id,
                                    StorageTypeId = responseStorage.StorageTypeId,
                                    Barcode = responseStorage.Barcode,
                                    IsLocation = responseStorage.IsLocation,
                                    IsLocked = responseStorage.IsLocked,
                                    LocationBarcode = responseStorage.LocationBarcode,
                                    OwnerId = responseStorage.OwnerId,
                                    OwnerReference = responseStorage.OwnerReference,
                                    WarehouseId = responseStorage.WarehouseId,
                                    WarehouseName = responseStorage.WarehouseName,
                                    ZoneId = responseStorage.ZoneId,
                                    WarehouseShortName = responseStorage.WarehouseShortName,
                                    ZoneTypeId = responseStorage.ZoneTypeId,
                                    ZoneStorageTypeInZoneId = responseStorage.ZoneStorageTypeInZoneId
                                };
                            }
                        }
                    }
                }
                // A null IsLocation counts as neither a location nor a container, so it is blocked
                // by neither flag.
                if ((storage?.IsLocation ?? false) && DisableLocations)
                {
                    return null;
                }
                // This applies to results from the cache, the custom getter and the API alike.
                if ((storage?.IsLocation == false) && DisableContainers)
                {
                    return null;
                }

                return storage;
            }

            return null;
        }
    }
}
