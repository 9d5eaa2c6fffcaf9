/*
 * Holds the state of one stocktake process: the model passed in at preparation, the products with
 * their inventory and counted quantities, and the tenant's automatic-submit setting.
 * Initialization reads that setting and then loads the product list from the mobile API. While
 * subscribed, StocktakeProductAdded messages update the counted quantity of the matching product.
 * They also show a notification saying whether the stocktake goes on or is finished. Child view
 * models reach this state through their ParentViewModel.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Models.Messenger.StocktakeProducts;
using EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.StocktakeProcessView;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.ViewModels;

public class StocktakeProcessViewModel( IBaseClassAggregatedService baseClassAggregatedService )
    : ParentBaseViewModel<StocktakeProcessModel, StocktakeProcessResultModel>( baseClassAggregatedService ) {
    private MvxSubscriptionToken? _productAdded;

    private bool _automaticallySubmitForm;

    public StocktakeProcessModel StocktakeProcessModel { get; set; }

    private MvxObservableCollection<StocktakeProduct> _stocktakeProductList = new();
    
    protected override void PrepareViewModel( StocktakeProcessModel model ) {
        // Must run before initialization, because loading the list reads the stocktake id, storage
        // id and requested products from this model.
        StocktakeProcessModel = model;
    }

    public override async Task InitializeViewObsoleteInFuture( bool isAlreadyInitialized ) {
        AutomaticallySubmitForm = BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.ProductSettings
                                                             .AutomaticallySubmitForm;

        await GetStoctakeProductList();
    }

    public override void ConfigureSubscriptionsObsoleteInFuture( bool isAlreadyInitialized ) {
        _productAdded = BaseClassAggregatedService.Messenger.Subscribe<StocktakeProductAdded>( f => {
            // The quantity update needs an id, a quantity and a matching product already in the
            // list; without these, only the notification below is shown.
            if( f.ProductId != null )
                if( f.Quantity != null ) {
                    var product = StocktakeProductList.FirstOrDefault( p => p.ProductId == f.ProductId );

                    // With automatic submit the incoming quantity is added, so 5 counted plus 2
                    // gives 7; without it the count is replaced by 2.
                    if( product != null )
                        product.QuantityOnStocktakeProduct =
                            AutomaticallySubmitForm ? product.QuantityOnStocktakeProduct + f.Quantity.Value : f.Quantity.Value;
                }

            // The message depends only on HasNextProduct, whether or not a product was updated.
            if( f.HasNextProduct )
                BaseClassAggregatedService.NotificationService.Notify( BaseClassAggregatedService.LocalizationService.GetString( "stocktake_product_registerd" ) );
            else
                BaseClassAggregatedService.NotificationService.Notify( BaseClassAggregatedService.LocalizationService.GetString( "stocktake_finished" ) );
        } );
    }

    public override void DisposeSubscriptions() {
        _productAdded.DisposeIfNotNull();
    }

    /// <summary>
    /// On success the whole list is replaced, and a null product set gives an empty list; on
    /// failure the current list is kept.
    /// </summary>
    public async Task GetStoctakeProductList() {
        var result =
            await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                                            .Execute( new GetStocktakeProductsWithInventoryRequest( StocktakeProcessModel.StocktakeId, StocktakeProcessModel.StorageId ) );

        if( result.Success ) {
            var productList = new List<StocktakeProduct>();

            // A product is flagged IsRequested when its id appears among the model's requested
            // products.
            if( result.ResponseData?.Products != null )
                productList = result.ResponseData?.Products.Select( p => new StocktakeProduct() {
                    Quantity                 = p.Quantity,
                    ProductBarcode           = p.Barcode,
                    ProductCode              = p.Code,
                    ProductId                = p.Id,
                    ProductDisplayName       = p.DisplayName,
                    QuantityOnStocktakeProduct = p.QuantityOnStocktakeProduct,
                    IsRequested              = StocktakeProcessModel.ProductsRequested.Any( pr => pr.ProductId == p.Id )
                } ).
                                    ToList();
            
            StocktakeProductList = new MvxObservableCollection<StocktakeProduct>( productList );
        }
    }

    public MvxObservableCollection<StocktakeProduct> StocktakeProductList {
        get => _stocktakeProductList;
        set => SetProperty( ref _stocktakeProductList, value );
    }

    /// <summary>
    /// The container name is left out when it is blank, leaving only the localized address label
    /// and the location code.
    /// </summary>
    public string StocktakeTargetDescription =>
        string.IsNullOrWhiteSpace( StocktakeProcessModel?.ContainerName )
            ? $"{BaseClassAggregatedService.LocalizationService.GetString( "global_address" )} {StocktakeProcessModel?.LocationCode}"
            : $"{BaseClassAggregatedService.LocalizationService.GetString( "global_address" )} {StocktakeProcessModel?.ContainerName} {StocktakeProcessModel?.LocationCode}";

    public bool AutomaticallySubmitForm {
        get => _automaticallySubmitForm;
        set => SetProperty( ref _automaticallySubmitForm, value );
    }
}
