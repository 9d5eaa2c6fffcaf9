/*
 * An enum with no named values; its default value is zero.
 */
namespace EasyStorage.Integration.Common.Modules.Warehouse.Documents.Enums
{
    public enum MovementStatus
    {
    }
}
