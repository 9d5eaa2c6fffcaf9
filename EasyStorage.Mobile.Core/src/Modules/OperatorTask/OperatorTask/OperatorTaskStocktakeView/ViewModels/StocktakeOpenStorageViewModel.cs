/*
 * Supplies a description of the stocktake target and a container-control visibility flag, both
 * read from the parent stocktake view model. The description is rebuilt on every read from the
 * parent's stocktake process model. The flag is stored and recomputed whenever the parent raises a
 * change for its Location property.
 */
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView.ViewModels
{
    public class StocktakeOpenStorageViewModel : ChildBaseViewModel<StocktakeOpenViewModel>
    {
        private bool _isContainerControlVisible;

        public StocktakeOpenStorageViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
        {
        }

        public override void SetupPropertyWatchers()
        {
            WatchLocationChange();
        }

        private void WatchLocationChange()
        {
            WatchProperty(ParentViewModel, nameof(ParentViewModel.Location), SetIsContainerControlVisible);
        }

        public string? StocktakeTargetDescription
        {
            get
            {
                // Without an operator task there is no target to describe.
                if (ParentViewModel.StocktakeOpenModel.StocktakeProcessModel?.OperatorTaskId is null)
                {
                    return null;
                }

                // If there is no container name, the text is the localized address label followed
                // by the location code; otherwise the container name comes between them.
                if (string.IsNullOrWhiteSpace(ParentViewModel.StocktakeOpenModel.StocktakeProcessModel?.ContainerName))
                {
                    return $"{BaseClassAggregatedService.LocalizationService.GetString("global_address")} {ParentViewModel.StocktakeOpenModel.StocktakeProcessModel?.LocationCode}";
                }

                return $"{BaseClassAggregatedService.LocalizationService.GetString("global_address")} {ParentViewModel.StocktakeOpenModel.StocktakeProcessModel?.ContainerName} {ParentViewModel.StocktakeOpenModel.StocktakeProcessModel?.LocationCode}";
            }
        }

        public bool IsContainerControlVisible
        {
            get => _isContainerControlVisible;
            set => SetProperty(ref _isContainerControlVisible, value);
        }

        private void SetIsContainerControlVisible()
        {
            // The control shows only for the two multiple-storage types, with internal or external
            // balance; a null location or zone storage type hides it.
            IsContainerControlVisible = ParentViewModel.Location?.ZoneStorageTypeInZoneId is not null && (ParentViewModel.Location.ZoneStorageTypeInZoneId.Value == StorageTypeInZone.MultipleWithInternalBalance || ParentViewModel.Location.ZoneStorageTypeInZoneId.Value == StorageTypeInZone.MultipleWithExternalBalance);
        }
    }
}
