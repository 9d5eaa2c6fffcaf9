/*
 * Holds one product's sale statistics for the control screen. The constructor copies the model's
 * values once, and computed properties build display text and compare the controlled quantity
 * against the picked and ordered quantities. Two lazily created commands open dialogs whose
 * services are resolved from the MvvmCross IoC container when the command runs. Calling
 * MarkAsNotFromContainerWhichIsBeingControlled zeroes the picked quantity, which changes the
 * comparison flags and turns the picked-info command into a no-op.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Input;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Command;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.Services;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.Models;
using MvvmCross;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models
{
    public class SaleProductStatViewModel : MvxViewModel
    {
        /// <summary>
        /// Backing fields for the command properties below; each stays null until its property is
        /// first read.
        /// </summary>
        private ICommand _showPickedInfoCommand;
        private ICommand _showProductDetailsCommand;
        public Color QuantityTextColor { get; set; } = Color.White;
        public Color QuantityBackgroundColor { get; set; } = Color.Transparent;
        public Color FullProductDescriptionColor { get; set; } = Color.White;

        /// <summary>
        /// The implementation is resolved from the IoC container in ShowPickedInfoCommandHandler
        /// and receives this row's PickedInfo list and image URL.
        /// </summary>
        public interface ISaleProductStatDialogViewService
        {
            Task Show(List<SaleProductPickedInfoModel> pickedInfo, string imageUrl);
        }

        public SaleProductStatViewModel(SaleProductStatsModel saleProductStatsModel)
        {
            SaleId = saleProductStatsModel.SaleId;
            SaleStateId = saleProductStatsModel.SaleStateId;
            ProductId = saleProductStatsModel.ProductId;
            ProductCode = saleProductStatsModel.ProductCode;
            ProductBarcode = saleProductStatsModel.ProductBarcode;
            QuantityOrdered = saleProductStatsModel.QuantityOrdered;
            QuantityPicked = saleProductStatsModel.QuantityPicked;
            QuantityPickedOnAllContainers = saleProductStatsModel.QuantityPickedOnAllContainers;
            QuantityControlled = saleProductStatsModel.QuantityControlled;
            IsNotFromSale = saleProductStatsModel.IsNotFromSale;
            MultiPickSaleSequenceNumber = saleProductStatsModel.MultiPickSaleSequenceNumber;
            PickedInfo = saleProductStatsModel.PickedInfo;
            ProductDisplayName = saleProductStatsModel.ProductDisplayName;
            DefaultConsumablePackageName = saleProductStatsModel.DefaultConsumablePackageName;
            ImagePrimaryMediumUrl = saleProductStatsModel.ImagePrimaryMediumUrl;
            ProductBarcodes = saleProductStatsModel.ProductBarcodes;
        }

        public string ImagePrimaryMediumUrl { get; set; }
        public string DefaultConsumablePackageName { get; set; }
        public Guid ProductId { get; }
        public Guid SaleId { get; }
        public SaleState SaleStateId { get; }
        public bool IsSaleCancelled => SaleStateId == SaleState.Cancelled;
        public string ProductCode { get; }
        public string ProductBarcode { get; }
        public string ProductDisplayName { get; }
        /// <summary>
        /// With sequence number 3 and name "Bolt" this gives "3. Bolt". With 0 or a negative number
        /// the name alone is used, and a null name becomes "".
        /// </summary>
        public string FullProductDescription => MultiPickSaleSequenceNumber > 0 ? $"{MultiPickSaleSequenceNumber}. {ProductDisplayName}" : ProductDisplayName ?? "";
        public int QuantityOrdered { get; }
        public int QuantityPicked { get; private set; }
        public int QuantityPickedOnAllContainers { get; private set; }
        public int QuantityControlled { get; set; }
        /// <summary>
        /// Ordered as controlled/picked/ordered, so controlled 2, picked 3 and ordered 5 gives
        /// "2/3/5".
        /// </summary>
        public string ControlledAndToControlQuantity => $"{QuantityControlled}/{QuantityPicked}/{QuantityOrdered}";

        /// <summary>
        /// Greater and Less can both be true: controlled 4, picked 3 and ordered 5 is greater than
        /// picked but less than ordered.
        /// </summary>
        public bool GreaterQuantityAfterControl => QuantityControlled > QuantityPicked || QuantityControlled > QuantityOrdered;

        public bool LessQuantityAfterControl => QuantityControlled < QuantityPicked || QuantityControlled < QuantityOrdered;

        /// <summary>
        /// False only when the controlled quantity equals both the picked and the ordered quantity.
        /// </summary>
        public bool DifferenceInQuantityAfterControl => LessQuantityAfterControl || GreaterQuantityAfterControl;

        public bool IsNotFromSale { get; }
        public int MultiPickSaleSequenceNumber { get; }

        public string ControlInfo => $"{QuantityControlled} x {ProductCode} ({ProductBarcode})";

        public List<SaleProductBarcodeModel> ProductBarcodes { get; }

        public List<SaleProductPickedInfoModel> PickedInfo { get; }

        /// <summary>
        /// QuantityPicked has a private setter, so this is the only way to change it after
        /// construction. Afterwards any positive controlled quantity counts as greater, and the
        /// picked-info dialog no longer opens.
        /// </summary>
        public void MarkAsNotFromContainerWhichIsBeingControlled()
        {
            QuantityPicked = 0;
        }

        private async Task ShowPickedInfoCommandHandler()
        {
            // Nothing was picked, or the row was marked as not from this container, so the dialog
            // is skipped.
            if (QuantityPicked == 0)
            {
                return;
            }

            await Mvx.IoCProvider.Resolve<ISaleProductStatDialogViewService>().Show(PickedInfo, ImagePrimaryMediumUrl);
        }

        private async Task ShowProductDetailsCommandHandler()
        {
            await Mvx.IoCProvider.Resolve<IShowProductDetailsDialogViewService>().Show(ProductId, Mvx.IoCProvider.Resolve<IBaseClassAggregatedService>(), false);
        }

        /// <summary>
        /// Created on first access and cached, so every later read returns the same command
        /// instance.
        /// </summary>
        public ICommand ShowPickedInfoCommand => _showPickedInfoCommand ?? (_showPickedInfoCommand = new NonParallelCommandAsync(ShowPickedInfoCommandHandler, null));

        public ICommand ShowProductDetailsCommand => _showProductDetailsCommand ?? (_showProductDetailsCommand = new NonParallelCommandAsync(ShowProductDetailsCommandHandler, null));
    }
}
