/*
 * Item view model for a basket in the quick actions list. It wraps the server's basket, builds
 * sale item view models for the basket's last three sales, and shows a finish button while the
 * basket is unfinished. The finish command posts a finish-container request. On failure the error
 * code goes to the shared error service and the button stays. On success the button is hidden and
 * a localized confirmation is shown. The storage-info command hands this item to a callback
 * supplied by the parent.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Command;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Web.Client.Api.Mobile.Modules.Other.QuickActionsView;
using MvvmCross;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Core.Modules.Other.QuickActionsView.ViewModels;

public class BasketItemViewModel : BaseViewModel, IQuickActionItemViewModel
{
    private readonly Action<BasketItemViewModel> _storageInfoHandler;
    private bool _buttonFinishContainerIsVisible;

    /// <summary>
    /// Resolves the shared services from the MvvmCross container itself, so the public constructor
    /// can be called directly with just the data and a callback.
    /// </summary>
    private BasketItemViewModel() : base(Mvx.IoCProvider.Resolve<IBaseClassAggregatedService>())
    {
        FinishContainerClick = new NonParallelCommandAsync(FinishContainer);
        StorageInfoClick = new MvxCommand<BasketItemViewModel>(StorageInfo);
    }

    public BasketItemViewModel(QuickActionBasket basket, Action<BasketItemViewModel> storageInfoHandler)
        : this()
    {
        _storageInfoHandler = storageInfoHandler;
        Basket = basket;
        LastThreeSales = basket
            .LastThreeSales
            .Select(s => new SaleItemViewModel(s))
            .ToList();
        // An already finished basket never shows the finish button.
        ButtonFinishContainerIsVisible = !Basket.IsFinished;
    }

    private void StorageInfo(BasketItemViewModel a)
    {
        // The command parameter is ignored; the callback always receives this instance. The
        // callback may be null if the parent never set StorageInfoHandler.
        _storageInfoHandler.Invoke(this);
    }

    private async Task FinishContainer()
    {
        var httpClient = BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient(null);
        var request = new FinishPickContainerRequest(Basket.ContainerId);
        var apiResponse = await httpClient.Execute(request);

        if (!apiResponse.Success)
        {
            BaseClassAggregatedService.ApiErrorProcessingService
                .ProcessErrorResponse(apiResponse.ErrorCode);
            return;
        }

        // Hiding the button afterwards prevents a second finish request for the same container.
        ButtonFinishContainerIsVisible = false;

        BaseClassAggregatedService.NotificationService
            .NotifyLong(BaseClassAggregatedService.LocalizationService.GetString("operator_task_pick_container_has_been_finished"));
    }

    public QuickActionBasket Basket { get; }

    public List<SaleItemViewModel> LastThreeSales { get; }

    public bool LastThreeSalesVisible => true;

    public IMvxCommand FinishContainerClick { get; }

    public bool ButtonFinishContainerIsVisible
    {
        get
        {
            return _buttonFinishContainerIsVisible;
        }
        set
        {
            SetProperty(ref _buttonFinishContainerIsVisible, value);
        }
    }

    public IMvxCommand<BasketItemViewModel> StorageInfoClick { get; }

    public bool QuickActionBasketMultiPickNameVisible => !string.IsNullOrEmpty(Basket.MultiPickName);
}
