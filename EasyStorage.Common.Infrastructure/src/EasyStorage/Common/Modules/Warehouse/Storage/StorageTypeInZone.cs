/*
 * How storage is laid out or used within a zone.
 */
namespace EasyStorage.Common.Modules.Warehouse.Storage;

public enum StorageTypeInZone
{
    Shelf = 0,
    ParallelShelf = 1,
    MultipleWithInternalBalance = 2,
    MultipleWithExternalBalance = 3,
    BinsLeftRight = 4,
    Snake = 5,
    DefectiveProducts = 6,
    DeliveredProducts = 7,
    AllProducts = 8,
    Developing = 9
}
