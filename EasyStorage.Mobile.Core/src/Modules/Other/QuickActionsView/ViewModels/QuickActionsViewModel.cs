/*
 * Loads quick actions for the current Filter and shows them as a mixed list. The response carries
 * an optional basket and an optional sale. Each non-null one is turned into its item view model by
 * a lookup keyed on its exact runtime type. Items is then replaced on the UI thread.
 * StorageInfoHandler is captured when each basket item is created, so it must be set before
 * GetData runs.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Web.Client.Api.Mobile.Modules.Other.QuickActionsView;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Core.Modules.Other.QuickActionsView.ViewModels;

public class QuickActionsViewModel : BaseViewModel
{
    /// <summary>
    /// Maps each response object type to a factory. Lookup uses GetType(), so an object whose exact
    /// type is not listed gets no view model.
    /// </summary>
    private readonly Dictionary<Type, Func<object, IQuickActionItemViewModel>> _mapper;
    private string _filter;

    public Action<BasketItemViewModel> StorageInfoHandler { get; set; }
    public MvxObservableCollection<IQuickActionItemViewModel> Items { get; set; } = new();

    public QuickActionsViewModel(IBaseClassAggregatedService baseClassAggregatedService)
       : base(baseClassAggregatedService)
    {
        _mapper = new()
       {
           {typeof(QuickActionBasket), CreateBasketViewModel},
           {typeof(QuickActionSale), CreateSaleViewModel},
       };
    }

    private IQuickActionItemViewModel CreateQuickActionItemViewModel(object obj)
    {
        // Returns null for an unmapped type instead of throwing.
        return !_mapper.TryGetValue(obj.GetType(), out var result) ? null : result(obj);
    }

    private SaleItemViewModel CreateSaleViewModel(object qa)
    {
        return new SaleItemViewModel((QuickActionSale)qa);
    }

    private BasketItemViewModel CreateBasketViewModel(object qa)
    {
        return new BasketItemViewModel((QuickActionBasket)qa, StorageInfoHandler);
    }

    public async Task GetData()
    {
        var httpClient = BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient(null);
        var request = new GetQuickActionsRequest(Filter);
        var apiResponse = await httpClient.Execute(request);

        if (!apiResponse.Success)
        {
            BaseClassAggregatedService.ApiErrorProcessingService
                .ProcessErrorResponse(apiResponse.ErrorCode);
            return;
        }
        // Either part of the response may be missing; nulls are dropped before mapping, so the
        // list holds zero, one or two items.
        var items = new List<object>()
        {
            apiResponse.ResponseData.Basket,
            apiResponse.ResponseData.Sale,
        }
        .Where(x => x != null)
        .Select(x => CreateQuickActionItemViewModel(x))
        .ToList();

        // The bound collection is changed only on the UI thread. On failure the method returns
        // earlier, so the previous items stay.
        await BaseClassAggregatedService.MainThreadSafeDispatcher.RunOnUIThreadAsync(() =>
        {
            Items.Clear();
            Items.AddRange(items);
            return Task.CompletedTask;
        });
    }

    public string Filter
    {
        get { return _filter; }
        set
        {
            SetProperty(ref _filter, value);
        }
    }
}
