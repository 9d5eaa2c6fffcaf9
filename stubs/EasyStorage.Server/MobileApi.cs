// Part of the stand-in web server: the mobile app's API. Each route is POST /api/mobile/v1/ + the
// route of a request type of the mobile API (004), answered in the envelope the app reads (success,
// responseData, errorCode) from MobileData, which the requests change. A login hands out an
// unsigned JWT with the claims the app reads; the other routes want it as the bearer token. The
// requests that change a task group send their notifications on the MobileNotificationHub.
using System.Collections.Concurrent;
using System.Text.Json;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Modules.OperatorTask.OperatorTask;
using EasyStorage.Common.Modules.OperatorTask.OperatorTaskGroup;
using EasyStorage.Common.Modules.Purchase.Delivery;
using EasyStorage.Common.Modules.Sale.MultiPick;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Common.Modules.Warehouse.Zone;
using EasyStorage.Web.Client.Api.Mobile.Modules.Account.Account.LoginView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlListView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskBaseView;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskMoveView;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPutAwayView;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskReplenishmentView;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.CreateMultiGroupView;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Other.QuickActionsView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryListView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Shared.Shared;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ChangeProductInventoryView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ConvertProductView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.MoveProductBetweenWarehousesView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ProductAutocompleteControlView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ProductInventoryMinMaxConfigurationDetailsView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ProductsView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Container.MoveContainerBetweenWarehousesView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Container.MoveContainerView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.StocktakeProcessView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageInputControlView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageView;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.WebUtilities;
using static EasyStorage.Web.Client.Api.Mobile.Infrastructure.SignalR.MobileNotificationHubConfiguration;
using ConvertProductView = EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ConvertProductView;
using MoveProductView = EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.MoveProductView;
using OperatorTaskGroupView = EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView;
using OperatorTaskStocktakeView = EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView;

namespace EasyStorage.Server;

public static class MobileApi
{
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    private record Error(BusinessLogicErrorCode? Code);

    public static void MapMobileApi(this WebApplication app)
    {
        var data = app.Services.GetRequiredService<MobileData>();
        var tokens = new ConcurrentDictionary<string, MobileData.UserData>();
        var hub = app.Services.GetRequiredService<IHubContext<MobileNotificationHub>>();

        void Notify<T>(T notification) => _ = hub.Clients.All.SendAsync(typeof(T).Name, notification);

        void Map<TRequest>(Func<TRequest, MobileData.UserData?, object?> handler, bool anonymous = false) =>
            app.MapPost("/api/mobile/v1/" + EasyStorageApiRequestService.GenerateRequestUrls(typeof(TRequest))[0], async (HttpContext context) =>
            {
                tokens.TryGetValue(context.Request.Headers.Authorization.ToString().Replace("Bearer ", ""), out var user);
                if (user is null && !anonymous) return Results.Unauthorized();

                var request = (await JsonSerializer.DeserializeAsync<TRequest>(context.Request.Body, Json))!;
                lock (data)
                {
                    var answer = handler(request, user);
                    return Results.Json(answer is Error error ? new { success = false, errorCode = error.Code } : new { success = true, responseData = answer });
                }
            });

        Map<GetSharedDataRequest>((_, _) =>
        {
            data.Shared.ServerUtcDateTime = DateTime.UtcNow;
            return data.Shared;
        }, anonymous: true);

        string Token(MobileData.UserData user)
        {
            var token = string.Join('.', WebEncoders.Base64UrlEncode(JsonSerializer.SerializeToUtf8Bytes(new { alg = "none", typ = "JWT" })),
                WebEncoders.Base64UrlEncode(JsonSerializer.SerializeToUtf8Bytes(new { nameid = user.Id, unique_name = user.UserName, role = user.Roles, jti = Guid.NewGuid() })), "");
            tokens[token] = user;
            return token;
        }

        Map<GetTokenRequest>((request, _) => data.Users.FirstOrDefault(u => u.UserName == request.UserName && u.Password == request.Password) is { } user
            ? new GetTokenResponse { AccessToken = Token(user), NotAcceptedLegalDocuments = [] }
            : new Error(null), anonymous: true);

        // The admin's sign-in is the web admin's, which this project doesn't hold: its code is the name of the
        // admin who signed in there, and the answer is the same kind of token as a login's.
        Map<GetAdminSsoTokenRequest>((request, _) => data.Users.FirstOrDefault(u => u.UserName == request.Code && u.Roles.Contains("Administrator")) is { } user
            ? new GetAdminSsoTokenResponse { AccessToken = Token(user) }
            : new Error(null), anonymous: true);

        Map<GetUserSettingsRequest>((request, _) => data.Users.Where(u => u.UserName == request.UserName)
            .Select(u => new GetUserMobileSettingsResponse { ReceiveZoneId = u.ReceiveZoneId, ControlZoneId = u.ControlZoneId }).FirstOrDefault(), anonymous: true);

        Map<SaveUserSettingsRequest>((request, user) =>
        {
            (user!.ReceiveZoneId, user.ControlZoneId) = (request.ReceiveZoneId, request.ControlZoneId);
            return new SaveUserMobileSettingsResponse();
        });

        MobileData.StorageData Storage(Guid id) => data.Storages.First(s => s.Id == id);
        MobileData.StorageData? Location(MobileData.StorageData storage) => storage.LocationId is { } id ? Storage(id) : null;
        MobileData.ProductData Product(Guid id) => data.Products.First(p => p.Id == id);
        IEnumerable<MobileData.StockData> StocksOn(Guid storageId) => data.Stocks.Where(s => s.StorageId == storageId || Storage(s.StorageId).LocationId == storageId);

        int Quantity(Guid productId, Guid storageId) => data.Stocks.Where(s => s.ProductId == productId && s.StorageId == storageId).Sum(s => s.Quantity);

        // Moves a product's amount between storages; too little on the source is the server's error.
        object? Move(Guid productId, int quantity, Guid sourceId, Guid destinationId)
        {
            if (Quantity(productId, sourceId) < quantity) return new Error(BusinessLogicErrorCode.ContainerOrLocationIsNotEnoughAvailableTotalStockQuantity);

            ChangeStock(productId, sourceId, -quantity);
            ChangeStock(productId, destinationId, quantity);
            return null;
        }

        void ChangeStock(Guid productId, Guid storageId, int quantity)
        {
            var stock = data.Stocks.FirstOrDefault(s => s.ProductId == productId && s.StorageId == storageId);
            if (stock is null) data.Stocks.Add(stock = new MobileData.StockData { ProductId = productId, StorageId = storageId });
            stock.Quantity += quantity;
        }

        Map<GetStorageRequest>((request, _) => new GetStorageResponse
        {
            Storage = data.Storages.Where(s => s.Barcode == request.CodeProvidedByUser).Select(s => new StorageModel
            {
                Id = s.Id, Barcode = s.Barcode, IsLocation = s.LocationId is null, LocationBarcode = Location(s)?.Barcode ?? s.Barcode, IsLocked = s.IsLocked,
                StorageTypeId = s.LocationId is null ? StorageType.Location : StorageType.Container, OwnerId = s.OwnerId, ZoneId = s.ZoneId,
                ZoneTypeId = data.Shared.Zones.First(z => z.Id == s.ZoneId).ZoneTypeId, ZoneStorageTypeInZoneId = data.Shared.Zones.First(z => z.Id == s.ZoneId).StorageTypeInZoneId,
                WarehouseId = s.WarehouseId, WarehouseName = data.Shared.Warehouses.First(w => w.Id == s.WarehouseId).Name
            }).FirstOrDefault()
        });

        Map<GetProductsSearchForAutocompleteRequest>((request, _) => new GetProductsSearchForAutocompleteResponse
        {
            Products = data.Products.Where(p => request.ExactMatch ? p.Code == request.ProductText || p.Barcode == request.ProductText : p.Name.Contains(request.ProductText ?? ""))
                .Select(p => new GetProductsSearchForAutocompleteResponse.ProductModel { Id = p.Id, Code = p.Code, Barcode = p.Barcode, DisplayName = p.Name }).Take(request.Take).ToList()
        });

        Map<GetProductsRequest>((request, _) => new GetProductsResponse
        {
            Products = data.Products.Where(p => string.IsNullOrEmpty(request.Filter) || p.Code == request.Filter || p.Barcode == request.Filter || p.Name.Contains(request.Filter))
                .Skip(request.Skip).Take(request.Take).Select(p => new GetProductsResponse.ProductModel { Id = p.Id, DisplayName = p.Name }).ToList()
        });

        Map<GetProductDetailsRequest>((request, _) =>
        {
            var product = Product(request.ProductId);
            return new GetProductDetailsResponse { Id = product.Id, Name = product.Name, DisplayName = product.Name, Barcode = product.Barcode };
        });

        Map<GetInventoryByProductRequest>((request, _) => new GetInventoryByProductResponse
        {
            Inventory = data.Stocks.Where(s => s.ProductId == request.ProductId && s.Quantity > 0).Select(s => new GetInventoryByProductResponse.ProductInventory
            {
                LocationBarcode = (Location(Storage(s.StorageId)) ?? Storage(s.StorageId)).Barcode, ContainerBarcode = Location(Storage(s.StorageId)) is null ? null : Storage(s.StorageId).Barcode, Quantity = s.Quantity
            }).ToList()
        });

        Map<GetLocationsRequest>((request, _) => new GetLocationsResponse
        {
            Locations = data.Storages.Where(s => s.LocationId is null && (string.IsNullOrEmpty(request.Filter) || s.Barcode.Contains(request.Filter)))
                .Skip(request.Skip).Take(request.Take).Select(s => new GetLocationsResponse.GetLocationsLocation { Id = s.Id, Barcode = s.Barcode, IsLocked = s.IsLocked }).ToList()
        });

        Map<GetInventoryByStorageRequest>((request, _) => new GetInventoryByStorageResponse
        {
            Inventory = StocksOn(request.LocationId).Where(s => s.Quantity > 0).Select(s => new GetInventoryByStorageResponse.ProductInventory
            {
                LocationBarcode = (Location(Storage(s.StorageId)) ?? Storage(s.StorageId)).Barcode, ContainerBarcode = Location(Storage(s.StorageId)) is null ? null : Storage(s.StorageId).Barcode,
                ProductDisplayName = Product(s.ProductId).Name, ProductCode = Product(s.ProductId).Code, ProductBarcode = Product(s.ProductId).Barcode, Quantity = s.Quantity
            }).ToList()
        });

        Map<MoveProductView.GetProductAmountOnStorageRequest>((request, _) => new MoveProductView.GetProductAmountOnStorageResponse
        {
            Amount = Quantity(request.ProductId, request.SourceStorageId)
        });

        Map<GetProductAmountOnStorageRequest>((request, _) => new GetProductAmountOnStorageResponse
        {
            Amount = Quantity(request.ProductId, request.SourceStorageId)
        });

        Map<MoveProductView.MoveProductRequest>((request, _) =>
            Move(request.ProductId, request.Quantity, request.SourceStorageId, request.DestinationStorageId) ?? new MoveProductView.MoveProductResponse());

        Map<MoveProductBetweenWarehousesRequest>((request, _) =>
            Move(request.ProductId, request.Quantity, request.SourceStorageId, request.DestinationStorageId) ?? new MoveProductBetweenWarehousesResponse());

        Map<MoveContainerRequest>((request, _) =>
        {
            Storage(request.SourceContainerId).LocationId = request.DestinationStorageId;
            return new MoveContainerResponse();
        });

        Map<MoveContainerBetweenWarehousesRequest>((request, _) =>
        {
            var container = Storage(request.SourceContainerId);
            (container.LocationId, container.WarehouseId, container.ZoneId) = (request.DestinationStorageId, request.DestinationWarehouseId, Storage(request.DestinationStorageId).ZoneId);
            return new MoveContainerBetweenWarehousesResponse();
        });

        Map<ChangeProductInventoryRequest>((request, _) =>
        {
            if (Quantity(request.ProductId, request.DestinationStorageId) + request.Quantity < 0) return new Error(BusinessLogicErrorCode.CantDecreaseBelowZero);

            ChangeStock(request.ProductId, request.DestinationStorageId, request.Quantity);
            return new ChangeProductInventoryResponse();
        });

        Map<ConvertProductRequest>((request, _) =>
        {
            var (source, destination) = (request.SourceInfo, request.DestinationInfo);
            var sourceStorageId = source.ContainerId ?? source.LocationId!.Value;
            if (Quantity(source.ProductId, sourceStorageId) < source.Amount) return new Error(BusinessLogicErrorCode.ContainerOrLocationIsNotEnoughAvailableTotalStockQuantity);

            ChangeStock(source.ProductId, sourceStorageId, -source.Amount);
            ChangeStock(destination.ProductId, destination.ContainerId ?? destination.LocationId!.Value, destination.Amount);
            return new ConvertProductResponse();
        });

        Map<GetDeliveriesRequest>((request, _) => new GetDeliveriesResponse
        {
            Deliveries = data.Deliveries.Where(d => !d.Completed && (string.IsNullOrEmpty(request.Filter) || d.DeliveryNumber.Contains(request.Filter))).Skip(request.Skip).Take(request.Take)
                .Select(d => new GetDeliveriesResponse.DeliveryModel
                {
                    Id = d.Id, DeliveryNumber = d.DeliveryNumber, DeliveryStateId = d.Receipts.Count > 0 ? DeliveryState.InProgress : DeliveryState.New, DeliveryPurchases = []
                }).ToList()
        });

        MobileData.DeliveryData Delivery(Guid id) => data.Deliveries.First(d => d.Id == id);

        // The products of a delivery, or those received on one of its storages.
        Map<GetDeliveryProductsRequest>((request, _) => new GetDeliveryProductsResponse
        {
            Products = Delivery(request.DeliveryId).Lines
                .Select(l => (l.ProductId, l.QuantityOrdered, Quantity: request.StorageId is { } storageId ? Delivery(request.DeliveryId).Receipts.Where(r => r.ProductId == l.ProductId && r.StorageId == storageId).Sum(r => r.Quantity) : l.Quantity))
                .Where(l => request.StorageId is null || l.Quantity > 0)
                .Select(l => new GetDeliveryProductsResponse.DeliveryProductModel
                {
                    ProductId = l.ProductId, ProductName = Product(l.ProductId).Name, ProductDisplayName = Product(l.ProductId).Name, ProductCode = Product(l.ProductId).Code,
                    ProductBarcode = Product(l.ProductId).Barcode, QuantityOrdered = l.QuantityOrdered, QuantityReceived = l.Quantity
                }).ToList()
        });

        // The containers that a delivery's products were received on; one whose putaway task exists is on its way.
        Map<GetDeliveryContainersRequest>((request, _) => new GetDeliveryContainersResponse
        {
            Containers = Delivery(request.DeliveryId).Receipts.Select(r => Storage(r.StorageId)).Where(s => s.LocationId is not null).Distinct()
                .Select(s => new GetDeliveryContainersResponse.DeliveryStorageModel
                {
                    StorageId = s.Id, DeliveryId = request.DeliveryId, IsLocked = s.IsLocked, Barcode = s.Barcode, DestinationZoneName = "", WeightUnitSymbol = "",
                    TaskState = data.TaskGroups.SelectMany(g => g.Tasks).Any(t => t.Type == OperatorTaskType.Putaway && t.SourceStorageId == s.Id) ? TaskState.Executing : TaskState.Created
                }).ToList()
        });

        Map<DeliveryReceiveRequest>((request, _) =>
        {
            var delivery = data.Deliveries.First(d => d.Id == request.DeliveryId);
            delivery.Lines.First(l => l.ProductId == request.ProductId).Quantity += request.Quantity;
            delivery.Receipts.Add(new MobileData.StockData { ProductId = request.ProductId, StorageId = request.StorageId, Quantity = request.Quantity });
            ChangeStock(request.ProductId, request.StorageId, request.Quantity);
            return new DeliveryReceiveResponse { IsValid = true, AllProductsReceived = delivery.Lines.All(l => l.Quantity >= l.QuantityOrdered) };
        });

        MobileData.SaleData Sale(Guid id) => data.Sales.First(s => s.Id == id);
        var packages = new List<(Guid Id, string Number, Guid? SaleId, Guid? MultiPickId, Dictionary<Guid, int> Products)>();
        // The multi-pick group of a sale, whose sales are controlled together (as multi-pick PS).
        MobileData.TaskGroupData? MultiGroupOf(MobileData.SaleData sale) => data.TaskGroups.FirstOrDefault(g => g.Id == sale.OperatorTaskGroupId && g.IsMultiGroup);
        List<MobileData.SaleData> SalesControlledWith(MobileData.SaleData sale) => MultiGroupOf(sale) is { } group ? data.Sales.Where(s => s.OperatorTaskGroupId == group.Id).ToList() : [sale];

        // A sale is found by its number, or by the barcode of its dispatch container.
        Map<GetSalesWithDispatchContainersRequest>((request, _) => new GetSalesWithDispatchContainersResponse
        {
            Sales = data.Sales.Where(s => string.IsNullOrEmpty(request.Filter) || s.SaleNumber == request.Filter || Storage(s.ContainerId).Barcode == request.Filter).Skip(request.Skip).Take(request.Take)
                .Select(s => new GetSalesWithDispatchContainersResponse.SaleModel
                {
                    Id = s.Id, SaleNumber = s.SaleNumber, SaleStateId = s.State, IsSaleVerified = s.State >= SaleState.Verified, OwnerId = Storage(s.ContainerId).OwnerId,
                    OperatorTaskPickGroupId = s.OperatorTaskGroupId ?? Guid.Empty, SaleTags = [], AdditionalFields = [],
                    DispatchedContainerBarcodeMatchFilter = Storage(s.ContainerId).Barcode == request.Filter, ProductsOrderedCount = s.Lines.Sum(l => l.QuantityOrdered), ProductsMovedToDispatchZoneCount = s.Lines.Sum(l => l.Quantity),
                    ProductsControlledCount = s.Lines.Sum(l => l.QuantityControlled), IsInMultiPickGroup = MultiGroupOf(s) is not null,
                    ProductsOrderedInMultiPickCount = SalesControlledWith(s).Sum(x => x.Lines.Sum(l => l.QuantityOrdered)),
                    ProductsControlledInMultiPickCount = SalesControlledWith(s).Sum(x => x.Lines.Sum(l => l.QuantityControlled)),
                    AllSalesIdsInMultPickGroupList = SalesControlledWith(s).Select(x => x.Id).ToList(), MultiPickId = MultiGroupOf(s)?.Id, MultiPickGroupName = MultiGroupOf(s)?.Name,
                    MultiPickTypeId = MultiGroupOf(s) is null ? null : MultiPickType.PS, DoNotAllowControlOnMultipleControlZones = MultiGroupOf(s) is not null
                }).ToList()
        });

        // A container's control differs while an amount controlled of its sales' lines is not the amount picked.
        Map<GetDispatchContainersForSaleRequest>((request, _) => new GetDispatchContainersForSaleResponse
        {
            Containers = data.Sales.Where(s => request.SaleIds.Contains(s.Id)).GroupBy(s => Storage(s.ContainerId)).Select(g => (Container: g.Key, Lines: g.SelectMany(s => s.Lines).ToList()))
                .Select(c => new GetDispatchContainersForSaleResponse.DispatchedContainer
                {
                    Id = c.Container.Id, Barcode = c.Container.Barcode, LocationBarcode = Location(c.Container)?.Barcode, IsFinished = c.Container.IsFinished,
                    LessQuantityAfterControl = c.Lines.Any(l => l.QuantityControlled < l.Quantity), GreaterQuantityAfterControl = c.Lines.Any(l => l.QuantityControlled > l.Quantity),
                    DifferenceInQuantityAfterControl = c.Lines.Any(l => l.QuantityControlled != l.Quantity)
                }).ToList()
        });

        List<SaleProductStatsModel> SaleProductStats(IEnumerable<MobileData.SaleData> sales) => sales.SelectMany((s, i) => s.Lines.Select(l => new SaleProductStatsModel
        {
            SaleId = s.Id, SaleStateId = s.State, ProductId = l.ProductId, ProductDisplayName = Product(l.ProductId).Name, ProductCode = Product(l.ProductId).Code, ProductBarcode = Product(l.ProductId).Barcode,
            QuantityOrdered = l.QuantityOrdered, QuantityPicked = l.Quantity, QuantityPickedOnAllContainers = l.Quantity, QuantityControlled = l.QuantityControlled,
            MultiPickSaleSequenceNumber = MultiGroupOf(s) is null ? 0 : i + 1, PickedInfo = [], ProductBarcodes = []
        })).ToList();

        // A multi-pick control asks for the stats of all the sales controlled together.
        Map<GetSaleProductStatsRequest>((request, _) => new GetSaleProductStatsResponse
        {
            SaleProductStats = SaleProductStats(request.IsMultiPick ? SalesControlledWith(Sale(request.SaleId)) : [Sale(request.SaleId)])
        });

        Map<GetSaleProductContainerStatsRequest>((request, _) => new GetSaleProductContainerStatsResponse { SaleProductStats = SaleProductStats([Sale(request.SaleId)]) });

        MobileData.TaskData Task(Guid id) => data.TaskGroups.SelectMany(g => g.Tasks).First(t => t.Id == id);
        MobileData.TaskGroupData GroupOf(Guid taskId) => data.TaskGroups.First(g => g.Tasks.Any(t => t.Id == taskId));
        bool Open(MobileData.TaskData task) => !task.Done && task.SkipReasonId is null;

        // Stocktakes live as long as the server: the amounts counted per product, set on the storage when
        // finished. A stocktake task's stocktake is there from the start, on the task's storage.
        var stocktakes = data.TaskGroups.SelectMany(g => g.Tasks).Where(t => t.StocktakeId is not null)
            .ToDictionary(t => t.StocktakeId!.Value, t => (StorageId: t.SourceStorageId, Counted: new Dictionary<Guid, int>()));

        // A stocktake's tasks are done when it is.
        void StocktakeDone(Guid? stocktakeId)
        {
            foreach (var task in data.TaskGroups.SelectMany(g => g.Tasks).Where(t => stocktakeId is not null && t.StocktakeId == stocktakeId)) task.Done = true;
        }

        GetStocktakeModel StocktakeModel(MobileData.StorageData storage)
        {
            var stocktakeId = stocktakes.Where(s => s.Value.StorageId == storage.Id).Select(s => (Guid?)s.Key).FirstOrDefault();
            var tasks = data.TaskGroups.SelectMany(g => g.Tasks).Where(t => stocktakeId is not null && t.StocktakeId == stocktakeId && Open(t)).ToList();
            var location = Location(storage) ?? storage;
            return new GetStocktakeModel
            {
                StocktakeId = stocktakeId, LocationId = location.Id, ContainerId = location == storage ? null : storage.Id,
                LocationCode = location.Barcode, ContainerName = location == storage ? null : storage.Barcode, OwnerId = storage.OwnerId, CreationTime = DateTime.UtcNow,
                StorageTypeInZoneId = data.Shared.Zones.First(z => z.Id == storage.ZoneId).StorageTypeInZoneId, OperatorTaskId = tasks.FirstOrDefault()?.Id,
                ProductsRequested = tasks.Where(t => t.ProductId is not null).Select(t => new GetStocktakeModel.StocktakeProductRequested { ProductId = t.ProductId!.Value }).ToList()
            };
        }

        Map<GetExistingOrNotYetCreatedStocktakeModelByStorageRequest>((request, _) => StocktakeModel(Storage(request.ContainerId ?? request.LocationId)));

        Map<GetStocktakeProductsWithInventoryRequest>((request, _) => new GetStocktakeProductsWithInventoryResponse
        {
            Products = data.Stocks.Where(s => s.StorageId == request.StorageId && s.Quantity > 0).Select(s => new GetStocktakeProductsWithInventoryResponse.StocktakeProduct
            {
                Id = s.ProductId, Code = Product(s.ProductId).Code, Barcode = Product(s.ProductId).Barcode, DisplayName = Product(s.ProductId).Name, Quantity = s.Quantity,
                QuantityOnStocktakeProduct = request.StocktakeId is { } id && stocktakes.TryGetValue(id, out var stocktake) ? stocktake.Counted.GetValueOrDefault(s.ProductId) : 0
            }).ToList()
        });

        Map<CreateStocktakeRequest>((request, _) =>
        {
            var id = Guid.NewGuid();
            stocktakes[id] = (request.StorageId, []);
            return new CreateStocktakeResponse { StocktakeId = id };
        });

        Map<HandleProductRequest>((request, _) =>
        {
            var counted = stocktakes[request.StocktakeId].Counted;
            counted[request.ProductId] = request.Quantity + (request.StocktakeProductQuantityMode == StocktakeProductQuantityMode.AddToCurrentQuantity ? counted.GetValueOrDefault(request.ProductId) : 0);
            return new HandleProductResponse { Success = true };
        });

        Map<FinishStocktakeRequest>((request, _) =>
        {
            stocktakes.Remove(request.StocktakeId, out var stocktake);
            foreach (var (productId, quantity) in stocktake.Counted) ChangeStock(productId, stocktake.StorageId, quantity - Quantity(productId, stocktake.StorageId));
            StocktakeDone(request.StocktakeId);
            return new FinishStocktakeResponse { Success = true };
        });

        List<MobileData.SaleData> SalesOf(MobileData.TaskGroupData group) => data.Sales.Where(s => s.OperatorTaskGroupId == group.Id).ToList();

        GetAllTasksFromGroupOperatorTaskModel.StorageModel? TaskStorage(Guid? id) => id is null ? null : new GetAllTasksFromGroupOperatorTaskModel.StorageModel
        {
            Id = id.Value, Barcode = Storage(id.Value).Barcode, StorageTypeId = Location(Storage(id.Value)) is null ? StorageType.Location : StorageType.Container,
            LocationId = Storage(id.Value).LocationId, LocationBarcode = (Location(Storage(id.Value)) ?? Storage(id.Value)).Barcode
        };

        GetAllTasksFromGroupOperatorTaskModel.ZoneModel? TaskZone(Guid? storageId) => data.Shared.Zones.Where(z => storageId is not null && z.Id == Storage(storageId.Value).ZoneId)
            .Select(z => new GetAllTasksFromGroupOperatorTaskModel.ZoneModel { Id = z.Id, Name = z.Name, ZoneTypeId = z.ZoneTypeId }).FirstOrDefault();

        GetAllTasksFromGroupOperatorTaskModel TaskModel(MobileData.TaskGroupData group, MobileData.TaskData task) => new()
        {
            Id = task.Id, OperatorTaskTypeId = task.Type, Quantity = task.Quantity, AssignedUsersIds = task.AssignedUserIds, PerformerUserId = task.PerformerUserId, StocktakeId = task.StocktakeId,
            OperatorTaskGroup = new GetAllTasksFromGroupOperatorTaskModel.OperatorTaskGroupModel
            {
                Id = group.Id, OperatorTaskGroupTypeId = group.Type,
                OperatorTaskGroupSales = SalesOf(group).Select(s => new GetAllTasksFromGroupOperatorTaskModel.OperatorTaskGroupSaleModel { SaleNumber = s.SaleNumber }).ToList()
            },
            SourceStorage = TaskStorage(task.SourceStorageId), SourceZone = TaskZone(task.SourceStorageId),
            DestinationStorage = TaskStorage(task.DestinationStorageId), DestinationZone = TaskZone(task.DestinationStorageId),
            Product = task.ProductId is { } productId ? new GetAllTasksFromGroupOperatorTaskModel.ProductModel
            {
                Id = productId, ProductDisplayName = Product(productId).Name, Code = Product(productId).Code, Barcode = Product(productId).Barcode, OwnerId = Product(productId).OwnerId
            } : null
        };

        // The elements the app describes a group with: a stocktake's location, container and product (or the group
        // when it has several), or else the first task's source and destination with their zones.
        List<string> Description(MobileData.TaskGroupData group)
        {
            var tasks = group.Tasks.Where(Open).ToList();
            var (source, destination) = (TaskStorage(tasks[0].SourceStorageId)!, TaskStorage(tasks[0].DestinationStorageId));
            return group.Type != OperatorTaskGroupType.OperatorTaskStockTake
                ? [source.Barcode, TaskZone(source.Id)?.Name, destination?.Barcode, TaskZone(destination?.Id)?.Name]
                : tasks.Count == 1 ? [source.LocationBarcode, source.StorageTypeId == StorageType.Container ? source.Barcode : null, tasks[0].ProductId is { } productId ? Product(productId).Name : null] : [group.Name];
        }

        // A group is marked with its users (those who have it open and those assigned) and with the performer of
        // one of its tasks; the user's own group is one the user has open or performs a task of.
        bool Performs(MobileData.TaskGroupData group, Guid userId) => group.Tasks.Any(t => Open(t) && t.PerformerUserId == userId);

        Map<GetOperatorTasksRequest>((request, user) => data.TaskGroups.Where(g => g.Tasks.Any(Open)).Skip(request.Skip).Take(request.Take)
            .Select(g => new GetOperatorTasksRequest.GetOperatorTasksResponse
            {
                Id = g.Id, GroupName = g.Name, OperatorTaskGroupTypeId = g.Type, IsMultiGroup = g.IsMultiGroup, NotFinishedTasksCounter = g.Tasks.Count(Open),
                ConcernsProduct = g.Tasks.First(Open).ProductId is not null, CreationTime = DateTime.UtcNow, DescriptionElements = Description(g), SaleIds = SalesOf(g).Select(s => s.Id).ToList(),
                AssignedUsers = data.UsersOf(g), IsUserPerformer = g.OpenedByUserIds.Contains(user!.Id) || Performs(g, user.Id), OtherUserTaskPerformerName = data.Users.FirstOrDefault(u => u.Id != user.Id && Performs(g, u.Id))?.UserName
            }).ToList());

        // A group's open tasks, or those whose storage or product the filter names.
        Map<GetTasksByGroupRequest>((request, _) =>
        {
            var group = data.TaskGroups.First(g => g.Id == request.Filter.TaskGroupId);
            var tasks = group.Tasks.Where(t => Open(t) && (string.IsNullOrEmpty(request.Filter.Filter) || TaskStorage(t.SourceStorageId)!.Barcode == request.Filter.Filter
                || TaskStorage(t.SourceStorageId)!.LocationBarcode == request.Filter.Filter || t.ProductId is { } productId && (Product(productId).Code == request.Filter.Filter || Product(productId).Barcode == request.Filter.Filter))).ToList();
            return new GetTasksByGroupResponse { TotalCount = tasks.Count, Tasks = tasks.Select(t => TaskModel(group, t)).ToList() };
        });

        void Start(MobileData.TaskData task, MobileData.UserData user)
        {
            task.PerformerUserId = user.Id;
            Notify(new GroupStartedNotification { OperatorTaskGroupId = GroupOf(task.Id).Id, User = MobileData.Assignment(user) });
        }

        Map<StartTaskAndGetTaskDataRequest>((request, user) =>
        {
            var task = Task(request.OperatorTaskId);
            Start(task, user!);
            return new StartTaskAndGetTaskDataResponse
            {
                Success = true, SalesRelatedToTask = [],
                Products = data.Products.Where(p => p.Id == task.ProductId)
                    .Select(p => new StartTaskAndGetTaskDataResponse.ProductModel { Id = p.Id, Code = p.Code, Barcode = p.Barcode, Name = p.Name, DisplayName = p.Name }).ToList()
            };
        });

        Map<GetPickDestinationStorageRequest>((request, _) => data.Storages.Where(s => s.Barcode == request.StorageCodeProvidedByUser).Select(s => new GetPickDestinationStorageResponse
        {
            Id = s.Id, Barcode = s.Barcode, StorageTypeId = StorageType.PickContainer, LocationBarcode = Location(s)?.Barcode, OwnerId = s.OwnerId, WarehouseId = s.WarehouseId, ZoneId = s.ZoneId
        }).FirstOrDefault());

        Map<GetContainerWeightForecastRequest>((_, _) => new GetContainerWeightForecastResponse());

        // A finished pick container is to be taken to the dispatch zone: a move-basket task in its group.
        Guid FinishPicking(Guid containerId, Guid groupId)
        {
            Storage(containerId).IsFinished = true;
            var dispatch = data.Storages.First(s => s.LocationId is null && data.Shared.Zones.First(z => z.Id == s.ZoneId).ZoneTypeId == ZoneType.Shipment);
            var task = new MobileData.TaskData { Id = Guid.NewGuid(), Type = OperatorTaskType.PickMoveBasket, SourceStorageId = containerId, DestinationStorageId = dispatch.Id };
            data.TaskGroups.First(g => g.Id == groupId).Tasks.Add(task);
            return task.Id;
        }

        // A pick, and with pick-and-finish the container finished.
        Map<CompleteTaskPickCreateMoveBasketIfNeededAndReturnTasksFromGroup>((request, _) =>
        {
            if (Move(request.ProductId, request.QuantityPicked, request.SourceStorageId, request.ContainerId) is Error error) return error;

            (Task(request.OperatorTaskId).Done, Task(request.OperatorTaskId).DestinationStorageId) = (true, request.ContainerId);
            return new CompleteTaskPickProductAndCreatePickMoveBasketIfNeededResponse
            {
                NextPickTaskCreated = true,
                CreatePickMoveBasketOperatorTaskId = request.FinishContainerEvenIfThereAreStillNotCompletedPickTasksLeft ? FinishPicking(request.ContainerId, request.OperatorTaskGroupId) : null
            };
        });

        // Starting a task makes the user its performer; leaving it lets it go.
        Map<StartTaskRequest>((request, user) =>
        {
            Start(Task(request.OperatorTaskId), data.Users.FirstOrDefault(u => u.Id == request.UserId) ?? user!);
            return new StartTaskResponse { Success = true };
        });

        object Leave(Guid taskId)
        {
            Task(taskId).PerformerUserId = null;
            return new();
        }

        Map<LeaveOperatorTaskRequest>((request, _) => Leave(request.OperatorTaskId));

        Map<LeaveOperatorTaskPickRequest>((request, _) => Leave(request.OperatorTaskId));

        Map<LeaveOperatorTaskStocktakeRequest>((request, _) => Leave(request.OperatorTaskId));

        Map<LeaveOperatorTaskGroupRequest>((request, user) =>
        {
            foreach (var task in data.TaskGroups.First(g => g.Id == request.OperatorTaskGroupId).Tasks.Where(t => t.PerformerUserId == user!.Id)) task.PerformerUserId = null;
            Notify(new GroupLeftNotification { OperatorTaskGroupId = request.OperatorTaskGroupId, User = MobileData.Assignment(user!) });
            return new LeavePickOperatorTaskGroupResponse();
        });

        Map<GetSkipReasonsRequest>((_, _) => new GetSkipReasonsResponse
        {
            SkipReasons = data.SkipReasons.Select(r => new GetSkipReasonsResponse.OperatorTaskSkipReason { Id = r.Id, Description = r.Description }).ToList()
        });

        Map<GetStocktakeTaskSkipReasonsRequest>((_, _) => new GetStocktakeTaskSkipReasonsResponse
        {
            SkipReasons = data.SkipReasons.Select(r => new GetStocktakeTaskSkipReasonsResponse.OperatorTaskSkipReason { Id = r.Id, Description = r.Description }).ToList()
        });

        Map<GetPickTaskSkipReasonsRequest>((request, _) => new GetPickTaskSkipReasonsResponse
        {
            SkipReason = data.SkipReasons.Where(r => r.Code == request.SkipReasonCode).Select(r => new GetPickTaskSkipReasonsResponse.OperatorTaskSkipReason { Id = r.Id, Description = r.Description }).FirstOrDefault()
        });

        // A skipped task is put aside with its reason; no other task takes its place.
        Map<SkipTaskRequest>((request, _) =>
        {
            Task(request.TaskId).SkipReasonId = request.SkipReasonId;
            return new SkipTaskResponse { Success = true };
        });

        Map<SkipStocktakeOnLocationRequest>((request, _) =>
        {
            Task(request.TaskId).SkipReasonId = request.SkipReasonId;
            return new SkipStocktakeOnLocationResponse { Success = true };
        });

        // A task made again after a skip, the same work anew; a putaway task's goes into a group of its own.
        MobileData.TaskData Recreate(Guid taskId, MobileData.TaskGroupData group)
        {
            var task = Task(taskId);
            var copy = new MobileData.TaskData
            {
                Id = Guid.NewGuid(), Type = task.Type, ProductId = task.ProductId, SourceStorageId = task.SourceStorageId, DestinationStorageId = task.DestinationStorageId, Quantity = task.Quantity
            };
            group.Tasks.Add(copy);
            return copy;
        }

        Map<ReCreatePutAwayTaskRequest>((request, _) =>
        {
            var group = new MobileData.TaskGroupData { Id = Guid.NewGuid(), Name = GroupOf(request.TaskId).Name, Type = OperatorTaskGroupType.Putaway };
            data.TaskGroups.Add(group);
            Recreate(request.TaskId, group);
            return new ReCreatePutAwayTaskResponse(group.Id);
        });

        Map<RecreateMoveWholeContainerTaskRequest>((request, _) => new RecreateMoveWholeContainerTaskResponse { CreatedTaskId = Recreate(request.TaskId, GroupOf(request.TaskId)).Id });

        // A putaway takes the task's product amount, or without one the whole container, to the destination.
        Map<CompletePutAwayTaskRequest>((request, _) =>
        {
            var completion = request.CompletionModel;
            if (completion.ProductId is { } productId)
            {
                if (Move(productId, completion.Quantity, completion.SourceStorageId, completion.DestinationStorageId) is Error error) return error;
            }
            else
            {
                Storage(completion.SourceStorageId).LocationId = completion.DestinationStorageId;
            }

            Task(completion.OperatorTaskId).Done = true;
            return new CompletePutAwayTaskResponse { Success = true };
        });

        Map<CompleteReplenishTaskRequest>((request, _) =>
        {
            var completion = request.CompleteReplenishmentRequest;
            if (Move(completion.ProductId, completion.Quantity, completion.SourceStorageId, completion.DestinationStorageId) is Error error) return error;

            Task(completion.OperatorTaskId).Done = true;
            return new CompleteReplenishTaskResponse { Success = true };
        });

        // A pick basket, and the other baskets the app moves with it, or a whole container goes to its destination.
        Map<CompletePickMoveBasketTaskRequest>((request, _) =>
        {
            foreach (var (taskId, sourceStorageId) in request.AdditionalTasksToMove.Select(a => (a.OperatorTaskId, a.SourceStorageId)).Prepend((request.OperatorTaskId, request.SourceStorageId)))
            {
                Storage(sourceStorageId).LocationId = request.DestinationStorageId;
                Task(taskId).Done = true;
            }

            return new CompletePickMoveBasketTaskResponse { Success = true };
        });

        Map<CompletePickMoveWholeContainerTaskRequest>((request, _) =>
        {
            Storage(request.SourceStorageId).LocationId = request.DestinationStorageId;
            Task(request.OperatorTaskId).Done = true;
            return new CompletePickMoveWholeContainerTaskResponse { Success = true };
        });

        Map<FinishPickingContainerAndLeaveOperatorTaskPickBatchRequest>((request, _) =>
        {
            Leave(request.OperatorTaskId);
            return new FinishPickingContainerAndLeaveOperatorTaskPickBatchResponse { PickMoveBasketOperatorTaskId = FinishPicking(request.ContainerId, request.OperatorTaskGroupId) };
        });

        Map<GetSalesInMultiPickGroupRequest>((request, _) => new GetSalesInMultiPickGroupResponse(data.Sales.Where(s => s.OperatorTaskGroupId == request.OperatorTaskGroupId)
            .Select(s => new GetSalesInMultiPickGroupResponse.SaleModel { Id = s.Id, SaleNumber = s.SaleNumber, Reference = s.SaleNumber }).ToList()));

        Map<AssignTasksToUserRequest>((request, user) =>
        {
            foreach (var task in request.TaskIds.Select(Task).Where(t => !t.AssignedUserIds.Contains(user!.Id))) task.AssignedUserIds.Add(user!.Id);
            foreach (var group in request.TaskIds.Select(GroupOf).Distinct())
            {
                Notify(new GroupAssignmentChangedNotification { OperatorTaskGroupId = group.Id, AssignedToUsers = data.UsersOf(group) });
            }

            return new AssignTasksToUserResponse();
        });

        // The containers a group's products were picked into.
        Map<GetContainersListRequest>((request, _) => new GetContainersListResponse(data.TaskGroups.First(g => g.Id == request.OperatorTaskGroupId).Tasks
            .Where(t => t.Done && t.Type == OperatorTaskType.Pick && t.DestinationStorageId is not null).Select(t => Storage(t.DestinationStorageId!.Value)).Distinct()
            .Select(s => new GetContainersListResponse.ContainerModel { Barcode = s.Barcode, CurrentLocation = Location(s)?.Barcode }).ToList()));

        Map<OperatorTaskGroupView.GetContainersOnLocationRequest>((request, _) => new OperatorTaskGroupView.GetContainersOnLocationResponse
        {
            Containers = data.Storages.Where(s => s.LocationId == request.LocationId).Select(s => new OperatorTaskGroupView.GetContainersOnLocationResponse.Container { Id = s.Id, Barcode = s.Barcode }).ToList()
        });

        Map<OperatorTaskStocktakeView.GetContainersOnLocationRequest>((request, _) => new OperatorTaskStocktakeView.GetContainersOnLocationResponse
        {
            ContainersOnLocation = data.Storages.Where(s => s.LocationId == request.LocationId && (string.IsNullOrEmpty(request.Filter) || s.Barcode.Contains(request.Filter))).Skip(request.Skip).Take(request.Take)
                .Select(s => new OperatorTaskStocktakeView.GetContainersOnLocationResponse.ContainerOnLocationModel { Id = s.Id, Barcode = s.Barcode }).ToList()
        });

        // The state of a group's sales is the least advanced of them.
        Map<GetCurrentHeaderSaleStateInformationRequest>((request, _) => new GetCurrentHeaderSaleStateInformationResponse
        {
            SaleState = data.Sales.Where(s => request.SaleIds.Contains(s.Id)).Select(s => s.State).DefaultIfEmpty(SaleState.New).Min()
        });

        Map<GetOperatorTasksFiltersOptionsRequest>((_, _) => new GetOperatorTasksFiltersOptionsResponse { Carriers = [], SaleSources = [], SaleTags = [] });

        // Multi-pick: the allocated sales that are not in a multi-pick group yet, and a group made of their tasks.
        IEnumerable<MobileData.SaleData> SalesToGroup() => data.Sales.Where(s => s.State == SaleState.Allocated && data.TaskGroups.Any(g => g.Id == s.OperatorTaskGroupId && !g.IsMultiGroup));

        Map<GetMultiPickSalesToGroupRequest>((request, _) => new GetMultiPickSalesToGroupResponse
        {
            Sales = SalesToGroup().Skip(request.Skip).Take(request.Take).Select(s => new SaleToGroup { Id = s.Id, Reference = s.SaleNumber, SaleNumber = s.SaleNumber, SaleStateId = s.State }).ToList()
        });

        Map<GetTasksRelatedToSaleRequest>((request, _) =>
        {
            var group = data.TaskGroups.First(g => g.Id == data.Sales.First(s => s.Id == request.SaleId).OperatorTaskGroupId);
            var tasks = group.Tasks.Where(Open).Select(t => TaskModel(group, t)).ToList();
            return new GetTasksRelatedToSaleResponse { Tasks = tasks, TotalCount = tasks.Count };
        });

        Map<CreateMultiGroupRequest>((request, _) =>
        {
            var sales = data.Sales.Where(s => request.SaleIds.Contains(s.Id)).ToList();
            if (sales.Except(SalesToGroup()).Any()) return new Error(BusinessLogicErrorCode.CreateMultiPickGroupSaleListAlreadyGrouped);

            var groups = data.TaskGroups.Where(g => sales.Any(s => s.OperatorTaskGroupId == g.Id)).ToList();
            var multiGroup = new MobileData.TaskGroupData
            {
                Id = Guid.NewGuid(), Name = string.Join(", ", sales.Select(s => s.SaleNumber)), IsMultiGroup = true, Tasks = groups.SelectMany(g => g.Tasks).ToList()
            };
            data.TaskGroups.RemoveAll(groups.Contains);
            data.TaskGroups.Add(multiGroup);
            sales.ForEach(s => s.OperatorTaskGroupId = multiGroup.Id);
            return new CreateMultiGroupResponse();
        });

        GetStocktakeModel? StocktakeById(Guid stocktakeId) => stocktakes.TryGetValue(stocktakeId, out var stocktake) ? StocktakeModel(Storage(stocktake.StorageId)) : null;

        Map<GetStocktakeByIdRequest>((request, _) => StocktakeById(request.StocktakeId));

        // Quick actions: a pick container named by its barcode, or a sale by its number.
        Map<GetQuickActionsRequest>((request, _) => new GetQuickActionsResponse
        {
            Basket = data.Storages.Where(s => s.Barcode == request.Filter && s.LocationId is not null).Select(s => new QuickActionBasket
            {
                Barcode = s.Barcode, ContainerId = s.Id, StorageTypeId = StorageType.PickContainer, IsFinished = s.IsFinished, OnHandQuantity = data.Stocks.Where(x => x.StorageId == s.Id).Sum(x => x.Quantity),
                LocationBarcode = Location(s)?.Barcode, CreationTime = DateTime.UtcNow,
                LastThreeSales = data.Sales.Where(x => x.ContainerId == s.Id).Take(3).Select(x => new QuickActionSale { Id = x.Id, Number = x.SaleNumber, CreationTime = DateTime.UtcNow }).ToList()
            }).FirstOrDefault(),
            Sale = data.Sales.Where(s => s.SaleNumber == request.Filter).Select(s => new QuickActionSale { Id = s.Id, Number = s.SaleNumber, CreationTime = DateTime.UtcNow }).FirstOrDefault()
        });

        Map<FinishPickContainerRequest>((request, _) =>
        {
            Storage(request.ContainerId).IsFinished = true;
            return new FinishPickContainerResponse();
        });

        // Deliveries: a finished delivery is closed; a container released for transport gets a putaway task for
        // each product of the delivery received on it (the app names the first), to the first location of the
        // destination zone (or of a storage zone).
        Map<CompleteDeliveryRequest>((request, _) =>
        {
            Delivery(request.DeliveryId).Completed = true;
            return new CompleteDeliveryResponse();
        });

        Map<CreatePutAwayTaskRequest>((request, _) =>
        {
            var destination = data.Storages.First(s => s.LocationId is null && (request.DestinationZoneId is { } zoneId ? s.ZoneId == zoneId : data.Shared.Zones.First(z => z.Id == s.ZoneId).ZoneTypeId == ZoneType.Storage));
            data.TaskGroups.Add(new MobileData.TaskGroupData
            {
                Id = Guid.NewGuid(), Name = Delivery(request.DeliveryId).DeliveryNumber, Type = OperatorTaskGroupType.Putaway,
                Tasks = Delivery(request.DeliveryId).Receipts.Where(r => r.StorageId == request.StorageId).GroupBy(r => r.ProductId).Select(r => new MobileData.TaskData
                {
                    Id = Guid.NewGuid(), Type = OperatorTaskType.Putaway, ProductId = r.Key, Quantity = r.Sum(x => x.Quantity), SourceStorageId = request.StorageId, DestinationStorageId = destination.Id
                }).ToList()
            });
            return new CreatePutAwayTaskResponse();
        });

        // A deleted container takes its received amounts off the delivery.
        Map<DeleteContainerRequest>((request, _) =>
        {
            foreach (var delivery in data.Deliveries)
            {
                foreach (var receipt in delivery.Receipts.Where(r => r.StorageId == request.StorageId)) delivery.Lines.First(l => l.ProductId == receipt.ProductId).Quantity -= receipt.Quantity;
                delivery.Receipts.RemoveAll(r => r.StorageId == request.StorageId);
            }

            data.Stocks.RemoveAll(s => s.StorageId == request.StorageId);
            data.Storages.Remove(Storage(request.StorageId));
            return new DeleteStorageResponse { IsSuccess = true };
        });

        Map<LockContainerRequest>((request, _) =>
        {
            Storage(request.ContainerId).IsLocked = true;
            return new LockContainerResponse();
        });

        Map<UnLockContainerRequest>((request, _) =>
        {
            Storage(request.ContainerId).IsLocked = false;
            return new UnLockContainerResponse();
        });

        // The stand-in knows no container capacities: no limit.
        Map<GetMaxProductAmountForContainerRequest>((_, _) => new GetMaxProductAmountForContainerResponse { Amount = 0 });

        Map<GetProductForDeliveryRequest>((request, _) =>
        {
            var product = Product(request.ProductId);
            return new GetProductForDeliveryResponse { Id = product.Id, Barcode = product.Barcode, Code = product.Code };
        });

        Map<GetReceivedProductStoragesRequest>((request, _) => new GetReceivedProductStoragesResponse
        {
            ProductStorages = Delivery(request.DeliveryId).Receipts.Where(r => r.ProductId == request.ProductId).GroupBy(r => r.StorageId)
                .Select(g => new GetReceivedProductStoragesResponse.ProductWithStorage { StorageBarcode = Storage(g.Key).Barcode, QuantityReceived = g.Sum(r => r.Quantity) }).ToList()
        });

        // Stocktake: an empty storage has its stock taken off, a missing container too and it leaves its
        // location; either way the storage's stocktake is done.
        Map<EmptyStorageStocktakeRequest>((request, _) =>
        {
            foreach (var stock in data.Stocks.Where(s => s.StorageId == request.StorageId)) stock.Quantity = 0;
            var stocktakeId = request.StocktakeId ?? Guid.NewGuid();
            stocktakes[stocktakeId] = (request.StorageId, []);
            StocktakeDone(stocktakeId);
            return new EmptyStorageStocktakeResponse(stocktakeId);
        });

        Map<MissingContainerStocktakeRequest>((request, _) =>
        {
            foreach (var stock in data.Stocks.Where(s => s.StorageId == request.StorageId)) stock.Quantity = 0;
            Storage(request.StorageId).LocationId = null;
            StocktakeDone(request.StocktakeId);
            if (request.StocktakeId is { } stocktakeId) stocktakes.Remove(stocktakeId);
            return new MissingContainerStocktakeResponse();
        });

        Map<GetProductsOnStorageRequest>((request, _) => new GetProductsOnStorageResponse
        {
            Products = StocksOn(request.LocationId).Where(s => s.Quantity > 0)
                .Select(s => new GetProductsOnStorageResponse.ProductOnLocation { StorageBarcode = Storage(s.StorageId).Barcode, Quantity = s.Quantity, Code = Product(s.ProductId).Code }).ToList()
        });

        Map<GetStocktakeHandledProductsRequest>((request, _) => new GetStocktakeHandledProductsResponse
        {
            Products = stocktakes[request.StocktakeId].Counted.Select(c => (Product: Product(c.Key), Quantity: c.Value))
                .Where(c => string.IsNullOrEmpty(request.Filter) || c.Product.Code.Contains(request.Filter) || c.Product.Barcode.Contains(request.Filter)).Skip(request.Skip).Take(request.Take)
                .Select(c => new GetStocktakeHandledProductsResponse.StocktakeHandledProduct { Id = c.Product.Id, Code = c.Product.Code, Barcode = c.Product.Barcode, DisplayName = c.Product.Name, Quantity = c.Quantity }).ToList()
        });

        Map<GetStocktakeRequestedButNotHandledProductsRequest>((request, _) => new GetStocktakeRequestedButNotHandledProductsResponse
        {
            ProductsRequestedButNotHandled = (StocktakeById(request.StocktakeId)?.ProductsRequested ?? []).Select(p => Product(p.ProductId)).Where(p => !stocktakes[request.StocktakeId].Counted.ContainsKey(p.Id))
                .Select(p => new GetStocktakeRequestedButNotHandledProductsResponse.StocktakeRequestedButNotHandledProduct { Id = p.Id, Code = p.Code, Barcode = p.Barcode, DisplayName = p.Name }).ToList()
        });

        // Locations: a lock keeps a storage locked until it is unlocked; a free location holds no stock and no container.
        Map<LockStorageRequest>((request, _) =>
        {
            Storage(request.StorageId).IsLocked = true;
            return new LockStorageResponse(true);
        });

        Map<UnLockLocationRequest>((request, _) =>
        {
            Storage(request.LocationId).IsLocked = false;
            return new UnLockLocationResponse(true);
        });

        Map<GetContainersRequest>((request, _) => new GetContainersResponse
        {
            Containers = data.Storages.Where(s => s.LocationId is not null && (string.IsNullOrEmpty(request.Filter) || s.Barcode.Contains(request.Filter))).Skip(request.Skip).Take(request.Take)
                .Select(s => new GetContainersResponse.GetContainersContainer { Id = s.Id, Barcode = s.Barcode, LocationBarcode = Location(s)?.Barcode, IsLocked = s.IsLocked }).ToList()
        });

        IEnumerable<(MobileData.StorageData Location, GetSharedDataResponse.ZoneModel Zone)> FreeLocations() => data.Storages
            .Where(s => s.LocationId is null && !s.IsLocked && !StocksOn(s.Id).Any(x => x.Quantity > 0) && !data.Storages.Any(c => c.LocationId == s.Id))
            .Select(s => (s, data.Shared.Zones.First(z => z.Id == s.ZoneId)));

        Map<GetFreeLocationCountsRequest>((_, _) => new GetFreeLocationCountsResponse
        {
            FreeLocationCounts = FreeLocations().GroupBy(l => (l.Location.WarehouseId, l.Location.OwnerId, l.Zone.StorageTypeInZoneId)).Select(g => new FreeLocationCountsModel
            {
                WarehouseId = g.Key.WarehouseId, WarehouseName = data.Shared.Warehouses.First(w => w.Id == g.Key.WarehouseId).Name, OwnerId = g.Key.OwnerId,
                OwnerName = data.Shared.Owners.First(o => o.Id == g.Key.OwnerId).Name, LocationTypeId = (int)g.Key.StorageTypeInZoneId, LocationTypeName = g.Key.StorageTypeInZoneId.ToString(),
                FreeLocationCount = g.Count()
            }).ToList()
        });

        Map<GetFreeLocationsRequest>((request, _) => new GetFreeLocationsResponse
        {
            Locations = FreeLocations().Where(l => l.Location.WarehouseId == request.WarehouseId && l.Location.OwnerId == request.OwnerId && (int)l.Zone.StorageTypeInZoneId == request.LocationTypeId)
                .Skip(request.Skip).Take(request.Take)
                .Select(l => new FreeLocationsModel { Barcode = l.Location.Barcode, ZoneName = l.Zone.Name, ZoneStorageTypeName = l.Zone.StorageTypeInZoneId.ToString() }).ToList()
        });

        // Products: those on a storage, a product's stock per warehouse (storage zones apart from the others),
        // its units, and its least and most per warehouse against its stock there.
        Map<ConvertProductView.GetProductsInStorageRequest>((request, _) => new ConvertProductView.GetProductsInStorageResponse
        {
            ProductsInStorage = data.Stocks.Where(s => s.StorageId == request.StorageId && s.Quantity > 0).Select(s => new ConvertProductView.GetProductsInStorageResponse.ProductInStorage { Id = s.ProductId }).ToList()
        });

        Map<GetProductStockLevelsRequest>((request, _) => new GetProductStockLevelsResponse
        {
            StockLevels = data.Stocks.Where(s => s.ProductId == request.ProductId && s.Quantity > 0).GroupBy(s => Storage(s.StorageId).WarehouseId).Select(g => new GetProductStockLevelsResponse.ProductStockLevelModel
            {
                WarehouseName = data.Shared.Warehouses.First(w => w.Id == g.Key).Name,
                StorageZonesQuantity = g.Where(s => data.Shared.Zones.First(z => z.Id == Storage(s.StorageId).ZoneId).ZoneTypeId == ZoneType.Storage).Sum(s => s.Quantity),
                TransferZonesQuantity = g.Where(s => data.Shared.Zones.First(z => z.Id == Storage(s.StorageId).ZoneId).ZoneTypeId != ZoneType.Storage).Sum(s => s.Quantity)
            }).ToList()
        });

        Map<GetProductUnitsRequest>((request, _) => new GetProductUnitsResponse { ProductUnits = Product(request.ProductId).Units });

        Map<GetInventoryMinMaxConfigurationDetailsRequest>((request, _) => new GetInventoryMinMaxConfigurationDetailsResponse
        {
            InventoryMinMaxConfiguration = data.Products.Where(p => p.Id == request.ProductId || request.ProductId is null && request.StorageId is { } storageId && Quantity(p.Id, storageId) > 0)
                .SelectMany(p => p.MinMax.Select(m => new GetInventoryMinMaxConfigurationDetailsResponse.InventoryModel
                {
                    TagName = m.TagName, WarehouseShortName = data.Shared.Warehouses.First(w => w.Id == m.WarehouseId).Name, MinQuantity = m.MinQuantity, MaxQuantity = m.MaxQuantity,
                    InventoryQuantity = data.Stocks.Where(s => s.ProductId == p.Id && Storage(s.StorageId).WarehouseId == m.WarehouseId).Sum(s => s.Quantity)
                })).ToList()
        });

        // Sale control: amounts controlled per sale line, a container's control finished, a sale verified once
        // its control is (with the differences it has), a multi-pick group controlled in one zone at a time.
        object? Control(Guid saleId, Guid productId, int change, Guid? dispatchPackageId)
        {
            var line = Sale(saleId).Lines.FirstOrDefault(l => l.ProductId == productId);
            if (line is null) return new Error(BusinessLogicErrorCode.CannotControlProductBecauseProductIsNotOnSale);

            line.QuantityControlled = Math.Max(0, line.QuantityControlled + change);
            if (dispatchPackageId is { } packageId) packages.First(p => p.Id == packageId).Products[productId] = packages.First(p => p.Id == packageId).Products.GetValueOrDefault(productId) + change;
            return null;
        }

        Map<ConfirmProductAmountRequest>((request, _) =>
            Control(request.SaleId, request.ProductId, request.AmountControlledChange, request.DispatchPackageId) ?? new ConfirmProductAmountResponse { Success = true });

        Map<ConfirmProductAmountOnContainerRequest>((request, _) =>
            Control(request.SaleId, request.ProductId, request.AmountControlledChange, request.DispatchPackageId) ?? new ConfirmProductAmountOnContainerResponse { Success = true });

        Map<ConfirmProductInMultiPickRequest>((request, _) =>
            Control(request.SaleId, request.ProductId, request.AmountControlledChange, request.DispatchPackageId) ?? new ConfirmProductInMultiPickResponse { SaleId = request.SaleId, Success = true });

        Map<ConfirmAllMultiPickSalesWithoutControlRequest>((request, _) =>
        {
            foreach (var product in request.SaleProductsToConfirm) Control(product.SaleId, product.ProductId, product.QuantityChange, null);
            return new ConfirmAllMultiPickSalesWithoutControlResponse();
        });

        Map<ConfirmContainerWithoutControlRequest>((request, _) =>
        {
            foreach (var line in Sale(request.SaleId).Lines) line.QuantityControlled = line.Quantity;
            return new ConfirmContainerWithoutControlResponse { IsConfirmed = true };
        });

        Map<FinishContainerControlRequest>((request, _) =>
        {
            Storage(request.ContainerId).IsFinished = true;
            return new FinishContainerControlResponse();
        });

        Map<FinishWholeSaleControlRequest>((request, _) =>
        {
            var sale = Sale(request.SaleId);
            foreach (var line in sale.Lines.Where(_ => request.AutomaticallyConfirmPickedProductQuantity)) line.QuantityControlled = line.Quantity;
            sale.State = sale.Lines.All(l => l.QuantityControlled == l.QuantityOrdered) ? SaleState.Verified : SaleState.VerifiedDifferentQuantity;
            return new FinishWholeSaleControlResponse { Success = true };
        });

        Map<GetContainerIdRequest>((request, _) => new GetContainerIdResponse { ContainerId = data.Storages.FirstOrDefault(s => s.Barcode == request.Barcode && s.LocationId is not null)?.Id });

        Map<StartMultiPickControlRequest>((request, _) =>
        {
            var group = data.TaskGroups.First(g => g.Id == request.OperatorTaskGroupId);
            if (group.ControlZoneId is { } zoneId && zoneId != request.ControlZoneId)
            {
                return new StartMultiPickControlResponse { Success = false, SingleControlZoneAssignedZoneName = data.Shared.Zones.First(z => z.Id == zoneId).Name };
            }

            group.ControlZoneId = request.ControlZoneId;
            return new StartMultiPickControlResponse { Success = true };
        });

        Map<LeaveMultiPickControlRequest>((request, _) =>
        {
            data.TaskGroups.First(g => g.Id == request.OperatorTaskGroupId).ControlZoneId = null;
            return new LeaveMultiPickControlResponse();
        });

        Map<GetControlMultiPickSalesListRequest>((request, _) => new GetControlMultiPickSalesListResponse
        {
            Sales = request.SaleIds.Select(Sale).Select((s, i) => new GetControlMultiPickSalesListResponse.SaleModel
            {
                Id = s.Id, SaleNumber = s.SaleNumber, Reference = s.SaleNumber, SaleStateId = s.State, MultiPickSaleSequenceNumber = i + 1, IsFinished = s.State >= SaleState.Verified,
                SaleTags = [], AdditionalFields = []
            }).ToList()
        });

        // The stand-in knows no carriers: no service types to choose from.
        Map<GetSaleCarrierServiceTypesThatDoesntRequireServiceTypeChangeRequest>((_, _) =>
            new GetSaleCarrierServiceTypesThatDoesntRequireServiceTypeChangeResponse { CarrierServiceTypeWithDimensions = [] });

        // Dispatch packages of a sale or a multi-pick group, numbered in turn; the default is the latest one, the first made on demand.
        GetAllRelatedDispatchPackagesResponse.DispatchPackageModel AddPackage(Guid? saleId, Guid? multiPickId)
        {
            var package = (Id: Guid.NewGuid(), Number: $"PKG-{packages.Count + 1}", SaleId: saleId, MultiPickId: multiPickId, Products: new Dictionary<Guid, int>());
            packages.Add(package);
            return new GetAllRelatedDispatchPackagesResponse.DispatchPackageModel { DispatchPackageId = package.Id, DispatchPackageNumber = package.Number, WeightUnitSymbol = "kg" };
        }

        List<GetAllRelatedDispatchPackagesResponse.DispatchPackageModel> Packages(Guid? saleId, Guid? multiPickId) => packages.Where(p => p.SaleId == saleId && p.MultiPickId == multiPickId)
            .Select(p => new GetAllRelatedDispatchPackagesResponse.DispatchPackageModel { DispatchPackageId = p.Id, DispatchPackageNumber = p.Number, WeightUnitSymbol = "kg" }).ToList();

        Map<AddDispatchPackageRequest>((request, _) =>
        {
            var package = AddPackage(request.SaleId, request.MultiPickId);
            return new AddDispatchPackageResponse { DispatchPackageId = package.DispatchPackageId, DispatchPackageNumber = package.DispatchPackageNumber };
        });

        Map<GetDefaultDispatchPackageRequest>((request, _) =>
        {
            var package = Packages(request.SaleId, request.MultiPickId).LastOrDefault() ?? AddPackage(request.SaleId, request.MultiPickId);
            return new GetDefaultDispatchPackageResponse { DispatchPackageId = package.DispatchPackageId, DispatchPackageNumber = package.DispatchPackageNumber };
        });

        Map<GetAllRelatedDispatchPackagesRequest>((request, _) => new GetAllRelatedDispatchPackagesResponse { RelatedDispatchPackages = Packages(request.SaleId, request.MultiPickId) });

        Map<GetAllDispatchPackageProductsRequest>((request, _) => new GetAllDispatchPackageProductsResponse
        {
            WeightUnitSymbol = "kg",
            DispatchPackageProducts = packages.First(p => p.Id == request.DispatchPackageId).Products.Where(p => p.Value > 0).Select(p => new GetAllDispatchPackageProductsResponse.DispatchPackageProductModel
            {
                ProductId = p.Key, ProductCode = Product(p.Key).Code, ProductBarcode = Product(p.Key).Barcode, ProductDisplayName = Product(p.Key).Name, Quantity = p.Value, WeightUnitSymbol = "kg"
            }).ToList()
        });

        // The stand-in has no printer: the waybills asked for and the control comments are kept on the sales and written to the server's log.
        Map<PrintSaleWaybillsRequest>((request, _) =>
        {
            app.Logger.LogInformation("Waybills of {Sales} printed on {Printer}", string.Join(", ", request.SaleIds.Select(id => Sale(id).SaleNumber)), request.PrinterId);
            return new PrintSaleWaybillsResponse();
        });

        Map<UpdateSaleControlCommentRequest>((request, _) =>
        {
            Sale(request.SaleId).ControlComment = request.SaleControlComment;
            app.Logger.LogInformation("Control comment of {Sale}: {Comment}", Sale(request.SaleId).SaleNumber, request.SaleControlComment);
            return new UpdateSaleControlCommentResponse();
        });
    }
}
