/*
 * Item view model for a sale in the quick actions list. It exposes the sale and a command that
 * prints the sale's waybill through PrintWaybillService.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Common.Services;
using EasyStorage.Web.Client.Api.Mobile.Modules.Other.QuickActionsView;
using MvvmCross;
using MvvmCross.Commands;
using System.Threading;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Core.Modules.Other.QuickActionsView.ViewModels;

public class SaleItemViewModel : BaseViewModel, IQuickActionItemViewModel
{
    private readonly PrintWaybillService _printWaybillService;

    /// <summary>
    /// The shared services and the print service come from the MvvmCross container, so callers only
    /// pass the sale.
    /// </summary>
    private SaleItemViewModel() : base(Mvx.IoCProvider.Resolve<IBaseClassAggregatedService>())
    {
        _printWaybillService = Mvx.IoCProvider.Resolve<PrintWaybillService>();
        PrintSaleWaybillsCommand = new MvxAsyncCommand<SaleItemViewModel>(PrintWaybill);
    }

    public SaleItemViewModel(QuickActionSale sale)
       : this()
    {
        Sale = sale;
    }

    /// <summary>
    /// The command parameter and the cancellation token are ignored; printing always uses this
    /// item's Sale.Id.
    /// </summary>
    private async Task PrintWaybill(SaleItemViewModel a, CancellationToken cancellationToken)
    {
        await _printWaybillService.PrintSaleWaybill(Sale.Id);
    }

    public QuickActionSale Sale { get; }
    public IMvxCommand PrintSaleWaybillsCommand { get; }
}
