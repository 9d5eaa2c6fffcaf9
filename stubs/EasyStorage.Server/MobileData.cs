// Part of the stand-in web server: the shape of the data its mobile API serves (mobile.data.json,
// or the file given with --mobile-data), kept in memory and changed by the requests.
using System.Text.Json;
using EasyStorage.Common.Modules.OperatorTask.OperatorTask;
using EasyStorage.Common.Modules.OperatorTask.OperatorTaskGroup;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Web.Client.Api.Mobile.Modules.Shared.Shared;
using EasyStorage.Web.Client.Api.Mobile.Modules.Stock.Product.ProductsView;
using static EasyStorage.Web.Client.Api.Mobile.Infrastructure.SignalR.MobileNotificationHubConfiguration;

namespace EasyStorage.Server;

public class MobileData
{
    public GetSharedDataResponse Shared { get; set; } = new();
    public List<UserData> Users { get; set; } = [];
    public List<ProductData> Products { get; set; } = [];
    /// <summary>Locations and containers; a container's LocationId is where it stands.</summary>
    public List<StorageData> Storages { get; set; } = [];
    public List<StockData> Stocks { get; set; } = [];
    public List<DeliveryData> Deliveries { get; set; } = [];
    /// <summary>Sales picked into a dispatch container and waiting for their control.</summary>
    public List<SaleData> Sales { get; set; } = [];
    public List<TaskGroupData> TaskGroups { get; set; } = [];
    /// <summary>The reasons an operator chooses from to skip a task; the app asks for some by their code.</summary>
    public List<SkipReasonData> SkipReasons { get; set; } = [];

    public static MobileData Load(string path) => JsonSerializer.Deserialize<MobileData>(File.ReadAllText(path), new JsonSerializerOptions(JsonSerializerDefaults.Web))!;

    /// <summary>A group's users: those who have it open on their app and those assigned its tasks.</summary>
    public List<AssignmentUserModel> UsersOf(TaskGroupData group) => Users.Where(u => group.OpenedByUserIds.Contains(u.Id) || group.Tasks.Any(t => t.AssignedUserIds.Contains(u.Id)))
        .Select(Assignment).ToList();

    /// <summary>A user as the group notifications name one.</summary>
    public static AssignmentUserModel Assignment(UserData user) => new() { Id = user.Id, UserName = user.UserName };

    public class UserData
    {
        public Guid Id { get; set; }
        public string UserName { get; set; } = "";
        public string Password { get; set; } = "";
        public List<string> Roles { get; set; } = [];
        public int? ReceiveZoneId { get; set; }
        public int? ControlZoneId { get; set; }
    }

    public class ProductData
    {
        public Guid Id { get; set; }
        public string Code { get; set; } = "";
        public string Barcode { get; set; } = "";
        public string Name { get; set; } = "";
        public Guid OwnerId { get; set; }
        public List<GetProductUnitsResponse.ProductUnitModel> Units { get; set; } = [];
        public List<MinMaxData> MinMax { get; set; } = [];
    }

    /// <summary>The least and most of a product that a warehouse should hold.</summary>
    public class MinMaxData
    {
        public string TagName { get; set; } = "";
        public Guid WarehouseId { get; set; }
        public int MinQuantity { get; set; }
        public int MaxQuantity { get; set; }
    }

    public class StorageData
    {
        public Guid Id { get; set; }
        public string Barcode { get; set; } = "";
        public Guid? LocationId { get; set; }
        public Guid WarehouseId { get; set; }
        public int ZoneId { get; set; }
        public Guid OwnerId { get; set; }
        public bool IsLocked { get; set; }
        /// <summary>A pick container whose picking is finished.</summary>
        public bool IsFinished { get; set; }
    }

    /// <summary>The amount of a product on a location or in a container.</summary>
    public class StockData
    {
        public Guid ProductId { get; set; }
        public Guid StorageId { get; set; }
        public int Quantity { get; set; }
    }

    public class DeliveryData
    {
        public Guid Id { get; set; }
        public string DeliveryNumber { get; set; } = "";
        public bool Completed { get; set; }
        public List<LineData> Lines { get; set; } = [];
        /// <summary>Where the received amounts went.</summary>
        public List<StockData> Receipts { get; set; } = [];
    }

    public class SaleData
    {
        public Guid Id { get; set; }
        public string SaleNumber { get; set; } = "";
        public SaleState State { get; set; }
        public Guid? OperatorTaskGroupId { get; set; }
        public Guid ContainerId { get; set; }
        public string? ControlComment { get; set; }
        public List<LineData> Lines { get; set; } = [];
    }

    public class TaskGroupData
    {
        public Guid Id { get; set; }
        public string Name { get; set; } = "";
        public OperatorTaskGroupType Type { get; set; } = OperatorTaskGroupType.OperatorTaskSaleGroup;
        /// <summary>A group made of the tasks of several sales, controlled together in one control zone at a time.</summary>
        public bool IsMultiGroup { get; set; }
        public int? ControlZoneId { get; set; }
        public List<TaskData> Tasks { get; set; } = [];
        /// <summary>The users whose app has the group open (from its GroupStartedNotification to its GroupLeftNotification).</summary>
        public List<Guid> OpenedByUserIds { get; set; } = [];
    }

    /// <summary>
    /// An operator task: a product's amount, or without a product a whole container, from a storage
    /// to another; a stocktake task counts its storage in its stocktake. Done once completed; a skipped
    /// task is put aside with its reason.
    /// </summary>
    public class TaskData
    {
        public Guid Id { get; set; }
        public OperatorTaskType Type { get; set; } = OperatorTaskType.Pick;
        public Guid? ProductId { get; set; }
        public Guid SourceStorageId { get; set; }
        public Guid? DestinationStorageId { get; set; }
        public int Quantity { get; set; }
        public Guid? StocktakeId { get; set; }
        public List<Guid> AssignedUserIds { get; set; } = [];
        public Guid? PerformerUserId { get; set; }
        public int? SkipReasonId { get; set; }
        public bool Done { get; set; }
    }

    public class SkipReasonData
    {
        public int Id { get; set; }
        public string Code { get; set; } = "";
        public string Description { get; set; } = "";
    }

    /// <summary>A product of a delivery or a sale: ordered, and received or picked; a sale's also controlled.</summary>
    public class LineData
    {
        public Guid ProductId { get; set; }
        public int QuantityOrdered { get; set; }
        public int Quantity { get; set; }
        public int QuantityControlled { get; set; }
    }
}
