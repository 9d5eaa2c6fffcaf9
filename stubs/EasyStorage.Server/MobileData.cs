// Part of the stand-in web server: the shape of the data its mobile API serves (mobile.data.json,
// or the file given with --mobile-data), kept in memory and changed by the requests.
using EasyStorage.Web.Client.Api.Mobile.Modules.Shared.Shared;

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
    }

    public class StorageData
    {
        public Guid Id { get; set; }
        public string Barcode { get; set; } = "";
        public Guid? LocationId { get; set; }
        public Guid WarehouseId { get; set; }
        public int ZoneId { get; set; }
        public Guid OwnerId { get; set; }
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
        public List<LineData> Lines { get; set; } = [];
    }

    public class SaleData
    {
        public Guid Id { get; set; }
        public string SaleNumber { get; set; } = "";
        public Guid OperatorTaskGroupId { get; set; }
        public Guid ContainerId { get; set; }
        public List<LineData> Lines { get; set; } = [];
    }

    public class TaskGroupData
    {
        public Guid Id { get; set; }
        public string Name { get; set; } = "";
        public List<TaskData> Tasks { get; set; } = [];
    }

    /// <summary>A pick of a product's amount from a storage; done once picked.</summary>
    public class TaskData
    {
        public Guid Id { get; set; }
        public Guid ProductId { get; set; }
        public Guid SourceStorageId { get; set; }
        public int Quantity { get; set; }
        public bool Done { get; set; }
    }

    /// <summary>A product of a delivery or a sale: ordered, and received or picked.</summary>
    public class LineData
    {
        public Guid ProductId { get; set; }
        public int QuantityOrdered { get; set; }
        public int Quantity { get; set; }
    }
}
