/*
 * Holds the barcode of the location being checked and the quantity checked so far, and from them
 * decides whether the barcode is shown.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Controls.CurrentControlledSaleLocationControlView
{
    public class CurrentControlledSaleLocationControlViewModel : BaseViewModel
    {
        private string _controlLocationBarcode;
        private int _quantityControlled;

        public CurrentControlledSaleLocationControlViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
        {
        }

        public string ControlLocationBarcode
        {
            get => _controlLocationBarcode;
            set => SetProperty(ref _controlLocationBarcode, value, () => RaisePropertyChanged(() => ShouldShowLocationBarcode));
        }

        public int QuantityControlled
        {
            get => _quantityControlled;
            set => SetProperty(ref _quantityControlled, value, () => RaisePropertyChanged(() => ShouldShowLocationBarcode));
        }

        /// <summary>
        /// True only when a barcode is present and more than one unit has been checked, so at
        /// quantity 1 the barcode stays hidden. It has no backing field, so both setters above
        /// raise its change.
        /// </summary>
        public bool ShouldShowLocationBarcode => !string.IsNullOrEmpty(ControlLocationBarcode) && QuantityControlled > 1;
    }
}
