// Part of the stand-in web server: the mobile app's API. Each route is POST /api/mobile/v1/ + the
// route of a request type of the mobile API (004), answered in the envelope the app reads (success,
// responseData, errorCode) from MobileData, which the requests change. A login hands out an
// unsigned JWT with the claims the app reads; the other routes want it as the bearer token.
using System.Collections.Concurrent;
using System.Text.Json;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Modules.OperatorTask.OperatorTask;
using EasyStorage.Common.Modules.OperatorTask.OperatorTaskGroup;
using EasyStorage.Common.Modules.Purchase.Delivery;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Web.Client.Api.Mobile.Modules.Account.Account.LoginView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlListView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupView;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryListView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Shared.Shared;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ChangeProductInventoryView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ConvertProductView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.MoveProductBetweenWarehousesView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ProductAutocompleteControlView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ProductsView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Container.MoveContainerBetweenWarehousesView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Container.MoveContainerView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.StocktakeProcessView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageInputControlView;
using EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageView;
using Microsoft.AspNetCore.WebUtilities;
using MoveProductView = EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.MoveProductView;

namespace EasyStorage.Server;

public static class MobileApi
{
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    private record Error(BusinessLogicErrorCode? Code);

    public static void MapMobileApi(this WebApplication app, string dataPath)
    {
        var data = JsonSerializer.Deserialize<MobileData>(File.ReadAllText(dataPath), Json)!;
        var tokens = new ConcurrentDictionary<string, MobileData.UserData>();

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

        Map<GetTokenRequest>((request, _) =>
        {
            var user = data.Users.FirstOrDefault(u => u.UserName == request.UserName && u.Password == request.Password);
            if (user is null) return new Error(null);

            var token = string.Join('.', WebEncoders.Base64UrlEncode(JsonSerializer.SerializeToUtf8Bytes(new { alg = "none", typ = "JWT" })),
                WebEncoders.Base64UrlEncode(JsonSerializer.SerializeToUtf8Bytes(new { nameid = user.Id, unique_name = user.UserName, role = user.Roles, jti = Guid.NewGuid() })), "");
            tokens[token] = user;
            return new GetTokenResponse { AccessToken = token, NotAcceptedLegalDocuments = [] };
        }, anonymous: true);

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
                Id = s.Id, Barcode = s.Barcode, IsLocation = s.LocationId is null, LocationBarcode = Location(s)?.Barcode ?? s.Barcode,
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
                .Skip(request.Skip).Take(request.Take).Select(s => new GetLocationsResponse.GetLocationsLocation { Id = s.Id, Barcode = s.Barcode }).ToList()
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
            Deliveries = data.Deliveries.Where(d => string.IsNullOrEmpty(request.Filter) || d.DeliveryNumber.Contains(request.Filter)).Skip(request.Skip).Take(request.Take)
                .Select(d => new GetDeliveriesResponse.DeliveryModel { Id = d.Id, DeliveryNumber = d.DeliveryNumber, DeliveryStateId = DeliveryState.New, DeliveryPurchases = [] }).ToList()
        });

        Map<GetDeliveryProductsRequest>((request, _) => new GetDeliveryProductsResponse
        {
            Products = data.Deliveries.First(d => d.Id == request.DeliveryId).Lines.Select(l => new GetDeliveryProductsResponse.DeliveryProductModel
            {
                ProductId = l.ProductId, ProductName = Product(l.ProductId).Name, ProductDisplayName = Product(l.ProductId).Name, ProductCode = Product(l.ProductId).Code,
                ProductBarcode = Product(l.ProductId).Barcode, QuantityOrdered = l.QuantityOrdered, QuantityReceived = l.Quantity
            }).ToList()
        });

        Map<GetDeliveryContainersRequest>((_, _) => new GetDeliveryContainersResponse { Containers = [] });

        Map<DeliveryReceiveRequest>((request, _) =>
        {
            var delivery = data.Deliveries.First(d => d.Id == request.DeliveryId);
            delivery.Lines.First(l => l.ProductId == request.ProductId).Quantity += request.Quantity;
            ChangeStock(request.ProductId, request.StorageId, request.Quantity);
            return new DeliveryReceiveResponse { IsValid = true, AllProductsReceived = delivery.Lines.All(l => l.Quantity >= l.QuantityOrdered) };
        });

        // A sale is found by its number, or by the barcode of its dispatch container.
        Map<GetSalesWithDispatchContainersRequest>((request, _) => new GetSalesWithDispatchContainersResponse
        {
            Sales = data.Sales.Where(s => string.IsNullOrEmpty(request.Filter) || s.SaleNumber == request.Filter || Storage(s.ContainerId).Barcode == request.Filter).Skip(request.Skip).Take(request.Take)
                .Select(s => new GetSalesWithDispatchContainersResponse.SaleModel
                {
                    Id = s.Id, SaleNumber = s.SaleNumber, OwnerId = Storage(s.ContainerId).OwnerId, OperatorTaskPickGroupId = s.OperatorTaskGroupId, SaleTags = [], AdditionalFields = [],
                    DispatchedContainerBarcodeMatchFilter = Storage(s.ContainerId).Barcode == request.Filter, ProductsOrderedCount = s.Lines.Sum(l => l.QuantityOrdered)
                }).ToList()
        });

        Map<GetDispatchContainersForSaleRequest>((request, _) => new GetDispatchContainersForSaleResponse
        {
            Containers = data.Sales.Where(s => request.SaleIds.Contains(s.Id)).Select(s => new GetDispatchContainersForSaleResponse.DispatchedContainer
            {
                Id = s.ContainerId, Barcode = Storage(s.ContainerId).Barcode, LocationBarcode = Location(Storage(s.ContainerId))?.Barcode
            }).ToList()
        });

        Map<GetSaleProductStatsRequest>((request, _) => new GetSaleProductStatsResponse
        {
            SaleProductStats = data.Sales.First(s => s.Id == request.SaleId).Lines.Select(l => new SaleProductStatsModel
            {
                SaleId = request.SaleId, ProductId = l.ProductId, ProductDisplayName = Product(l.ProductId).Name, ProductCode = Product(l.ProductId).Code, ProductBarcode = Product(l.ProductId).Barcode,
                QuantityOrdered = l.QuantityOrdered, QuantityPicked = l.Quantity, QuantityPickedOnAllContainers = l.Quantity, PickedInfo = [], ProductBarcodes = []
            }).ToList()
        });

        // Stocktakes live as long as the server: the amounts counted per product, set on the storage when finished.
        var stocktakes = new Dictionary<Guid, (Guid StorageId, Dictionary<Guid, int> Counted)>();

        Map<GetExistingOrNotYetCreatedStocktakeModelByStorageRequest>((request, _) =>
        {
            var storage = Storage(request.ContainerId ?? request.LocationId);
            return new GetStocktakeModel
            {
                StocktakeId = stocktakes.Where(s => s.Value.StorageId == storage.Id).Select(s => (Guid?)s.Key).FirstOrDefault(), LocationId = request.LocationId, ContainerId = request.ContainerId,
                LocationCode = Storage(request.LocationId).Barcode, ContainerName = request.ContainerId is null ? null : storage.Barcode, OwnerId = storage.OwnerId, CreationTime = DateTime.UtcNow,
                StorageTypeInZoneId = data.Shared.Zones.First(z => z.Id == storage.ZoneId).StorageTypeInZoneId, ProductsRequested = []
            };
        });

        Map<GetStocktakeProductsWithInventoryRequest>((request, _) => new GetStocktakeProductsWithInventoryResponse
        {
            Products = data.Stocks.Where(s => s.StorageId == request.StorageId && s.Quantity > 0).Select(s => new GetStocktakeProductsWithInventoryResponse.StocktakeProduct
            {
                Id = s.ProductId, Code = Product(s.ProductId).Code, Barcode = Product(s.ProductId).Barcode, DisplayName = Product(s.ProductId).Name, Quantity = s.Quantity,
                QuantityOnStocktakeProduct = request.StocktakeId is { } id ? stocktakes[id].Counted.GetValueOrDefault(s.ProductId) : 0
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
            return new FinishStocktakeResponse { Success = true };
        });

        MobileData.TaskData Task(Guid id) => data.TaskGroups.SelectMany(g => g.Tasks).First(t => t.Id == id);

        Map<GetOperatorTasksRequest>((request, _) => data.TaskGroups.Where(g => g.Tasks.Any(t => !t.Done)).Skip(request.Skip).Take(request.Take)
            .Select(g => new GetOperatorTasksRequest.GetOperatorTasksResponse
            {
                Id = g.Id, GroupName = g.Name, OperatorTaskGroupTypeId = OperatorTaskGroupType.OperatorTaskSaleGroup, NotFinishedTasksCounter = g.Tasks.Count(t => !t.Done),
                CreationTime = DateTime.UtcNow, DescriptionElements = [], SaleIds = []
            }).ToList());

        Map<GetTasksByGroupRequest>((request, _) =>
        {
            var tasks = data.TaskGroups.First(g => g.Id == request.Filter.TaskGroupId).Tasks.Where(t => !t.Done).ToList();
            return new GetTasksByGroupResponse
            {
                TotalCount = tasks.Count,
                Tasks = tasks.Select(t => new GetAllTasksFromGroupOperatorTaskModel
                {
                    Id = t.Id, OperatorTaskTypeId = OperatorTaskType.Pick, Quantity = t.Quantity, AssignedUsersIds = [],
                    OperatorTaskGroup = new GetAllTasksFromGroupOperatorTaskModel.OperatorTaskGroupModel { Id = request.Filter.TaskGroupId, OperatorTaskGroupTypeId = OperatorTaskGroupType.OperatorTaskSaleGroup, OperatorTaskGroupSales = [] },
                    SourceStorage = new GetAllTasksFromGroupOperatorTaskModel.StorageModel { Id = t.SourceStorageId, Barcode = Storage(t.SourceStorageId).Barcode, LocationBarcode = Storage(t.SourceStorageId).Barcode, StorageTypeId = StorageType.Location },
                    Product = new GetAllTasksFromGroupOperatorTaskModel.ProductModel
                    {
                        Id = t.ProductId, ProductDisplayName = Product(t.ProductId).Name, Code = Product(t.ProductId).Code, Barcode = Product(t.ProductId).Barcode, OwnerId = Product(t.ProductId).OwnerId
                    }
                }).ToList()
            };
        });

        Map<StartTaskAndGetTaskDataRequest>((request, _) =>
        {
            var product = Product(Task(request.OperatorTaskId).ProductId);
            return new StartTaskAndGetTaskDataResponse
            {
                Success = true, SalesRelatedToTask = [],
                Products = [new StartTaskAndGetTaskDataResponse.ProductModel { Id = product.Id, Code = product.Code, Barcode = product.Barcode, Name = product.Name, DisplayName = product.Name }]
            };
        });

        Map<GetPickDestinationStorageRequest>((request, _) => data.Storages.Where(s => s.Barcode == request.StorageCodeProvidedByUser).Select(s => new GetPickDestinationStorageResponse
        {
            Id = s.Id, Barcode = s.Barcode, StorageTypeId = StorageType.PickContainer, LocationBarcode = Location(s)?.Barcode, OwnerId = s.OwnerId, WarehouseId = s.WarehouseId, ZoneId = s.ZoneId
        }).FirstOrDefault());

        Map<GetContainerWeightForecastRequest>((_, _) => new GetContainerWeightForecastResponse());

        Map<CompleteTaskPickCreateMoveBasketIfNeededAndReturnTasksFromGroup>((request, _) =>
        {
            if (Move(request.ProductId, request.QuantityPicked, request.SourceStorageId, request.ContainerId) is Error error) return error;

            Task(request.OperatorTaskId).Done = true;
            return new CompleteTaskPickProductAndCreatePickMoveBasketIfNeededResponse { NextPickTaskCreated = true };
        });
    }
}
