/*
 * Parent view model of the container details screen. PrepareViewModel receives the storage
 * details. The model also holds the selection state shared with its child tab view models. When
 * the counts child reports a tapped row, OnFreeLocationCountsSelected stores it and raises flags
 * that show the third tab and move to it. The free-locations child watches
 * SelectedFreeLocationCounts and reloads its list from that change.
 */
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StoragesView.ViewModels;
using System;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StorageInputControlView.ViewModels
{
    public class StorageInputControlContainerDetailsViewModel : BaseViewModel<StorageDetailsModel>
    {
        #region Properties

        public StorageDetailsModel StorageInputDetails { get; private set; }
        public StorageType StorageType { get; private set; }

        #endregion

        #region ViewModel Properties

        private FreeLocationCountsRowModel _selectedFreeLocationCounts;
        private bool _shouldNavigateToThirdTab;
        private bool _shouldShowThirdTab;

        #endregion

        #region Constructors

        public StorageInputControlContainerDetailsViewModel(IBaseClassAggregatedService baseClassAggregatedService) :
            base(baseClassAggregatedService)
        { }

        #endregion

        #region Initialization Logic

        protected override void PrepareViewModel(StorageDetailsModel storageInputDetails)
        {
            StorageInputDetails = storageInputDetails;
            // The storage type is copied out of the model once here; a null model would throw at
            // this line.
            StorageType = storageInputDetails.StorageType;
        }

        #endregion

        public FreeLocationCountsRowModel SelectedFreeLocationCounts
        {
            get => _selectedFreeLocationCounts;
            set => SetProperty(ref _selectedFreeLocationCounts, value);
        }

        public bool ShouldNavigateToThirdTab
        {
            get => _shouldNavigateToThirdTab;
            set => SetProperty(ref _shouldNavigateToThirdTab, value);
        }

        public bool ShouldShowThirdTab
        {
            get => _shouldShowThirdTab;
            set => SetProperty(ref _shouldShowThirdTab, value);
        }

        public void OnFreeLocationCountsSelected(FreeLocationCountsRowModel selectedRow)
        {
            // A null row is ignored, so the current selection and the tab flags stay as they were.
            if (selectedRow == null)
            {
                return;
            }

            // The selection is set before the flags, so it is already in place when observers of
            // the tab flags react.
            SelectedFreeLocationCounts = selectedRow;
            ShouldShowThirdTab = true;
            // SetProperty only notifies when the value changes, so picking another row while this
            // flag is still true raises no new notification for it.
            ShouldNavigateToThirdTab = true;
        }

        public void OnBackPressed(Action backPressedActivityImpl)
        {
            // Back handling is delegated entirely to the supplied action.
            backPressedActivityImpl();
        }
    }
}
