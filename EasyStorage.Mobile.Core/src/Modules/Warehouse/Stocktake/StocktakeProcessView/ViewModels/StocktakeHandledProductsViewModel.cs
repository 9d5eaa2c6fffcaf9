/*
 * Loads the products already handled in a stocktake from the mobile API, page by page, and exposes
 * them as a bindable list of row models. Each call either replaces the list starting from the
 * first page or appends the next page. The server offset comes from the count of pages fetched so
 * far. Loading runs when the view initializes and runs again from the first page whenever a
 * RefreshStocktakeProductListRequest message arrives.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Models.Messenger.StocktakeProducts;
using EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.StocktakeProcessView;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.ViewModels;

public class StocktakeHandledProductsViewModel( IBaseClassAggregatedService baseClassAggregatedService )
    : ChildBaseViewModel<StocktakeProcessViewModel>( baseClassAggregatedService ) {
    /// <summary>
    /// Static, so every instance of this view model shares this flag; Lock guards it so that only
    /// one fetch across all of them runs at a time.
    /// </summary>
    private static bool _fetchingStocktakes;
    private static readonly object Lock = new();
    /// <summary>
    /// Counts the non-empty pages added to the list; multiplied by PageSize, it gives the offset of
    /// the next request.
    /// </summary>
    private int _fetchedPages;

    private MvxSubscriptionToken? _refreshStocktakeProductsListRequestToken;
    private string _filter;
    private MvxObservableCollection<StocktakeProductListRowModel> _stocktakeProducts = new();

    public override async Task InitializeViewObsoleteInFuture( bool isAlreadyInitialized ) {
        await GetStocktakeProducts( true );
    }

    public override void ConfigureSubscriptionsObsoleteInFuture( bool isAlreadyInitialized ) {
        _refreshStocktakeProductsListRequestToken =
            BaseClassAggregatedService.Messenger.Subscribe<RefreshStocktakeProductListRequest>( async _ => {
                await GetStocktakeProducts( true );
            } );
    }

    public override void DisposeSubscriptions() {
        _refreshStocktakeProductsListRequestToken.DisposeIfNotNull();
    }

    /// <summary>
    /// Does nothing when the parent has no stocktake id. A call made while another fetch is running
    /// returns at once, so that call is dropped rather than queued.
    /// </summary>
    public async Task GetStocktakeProducts( bool replace ) {
        if( ParentViewModel.StocktakeProcessModel.StocktakeId != null ) {
            int fetchedPages;

            lock( Lock ) {
                if( _fetchingStocktakes ) return;
                _fetchingStocktakes = true;
            }

            try {
                fetchedPages = FetchedPages;

                // Replacing restarts from offset 0; otherwise, with PageSize 20 and two pages
                // fetched, the request skips 40 rows.
                if( replace )
                    fetchedPages = 0;

                var stocktakeHandledProductsResult =
                    await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                        .Execute( new GetStocktakeHandledProductsRequest(
                                      ParentViewModel.StocktakeProcessModel.StocktakeId.Value,
                                      fetchedPages * PageSize, PageSize, Filter ) );

                // A failed or empty response leaves this collection empty, so a replace call then
                // clears the shown list and an append call changes nothing.
                var newStocktakeProducts = new MvxObservableCollection<StocktakeProductListRowModel>();

                if( stocktakeHandledProductsResult.Success ) {
                    if( ( stocktakeHandledProductsResult.ResponseData?.Products != null ) && ( stocktakeHandledProductsResult.ResponseData?.Products ).Any() )
                        newStocktakeProducts.AddRange( stocktakeHandledProductsResult.ResponseData?.Products?
                                                                                     .Select( p => new StocktakeProductListRowModel( new StocktakeProduct() {
                                                                                         Quantity =
                                                                                             p.Quantity,
                                                                                         ProductBarcode =
                                                                                             p.Barcode,
                                                                                         ProductCode = p.Code,
                                                                                         ProductId = p.Id,
                                                                                         ProductDisplayName
                                                                                             = p.DisplayName
                                                                                     } ) ) );
                }

                if( replace ) {
                    FetchedPages    = 0;
                    StocktakeProducts = newStocktakeProducts;
                }
                else if( newStocktakeProducts.Any() )
                    StocktakeProducts.AddRange( newStocktakeProducts );

                // Only a page with items advances the counter, so it is 1 after a replace that
                // returns results, and an empty page leaves the next offset unchanged.
                if( newStocktakeProducts.Any() ) FetchedPages++;
            }
            finally {
                // Cleared in finally so that an exception from the request does not block every
                // later fetch.
                lock( Lock ) _fetchingStocktakes = false;
            }
        }
    }

    public MvxObservableCollection<StocktakeProductListRowModel> StocktakeProducts {
        get => _stocktakeProducts;
        set => SetProperty( ref _stocktakeProducts, value );
    }

    public int PageSize => BaseClassAggregatedService.PagingOptions.Value.DefaultDataPageSize;

    private int FetchedPages {
        get => _fetchedPages;
        set => SetProperty( ref _fetchedPages, value );
    }

    public string Filter {
        get => _filter;
        // Setting the filter does not trigger a fetch; the converted value is used by the next
        // GetStocktakeProducts call.
        set => SetProperty( ref _filter, value.GetScannedCodeIfContainsMarkers() );
    }
}
