/*
 * Stock item kinds whose values are powers of two, so each code takes its own bit.
 */
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Enums
{
    public enum SubiektStockItemType
    {
        Product = 1,
        Service = 2,
        Package = 4,
        ProductSet = 8,
        Fee = 16
    }
}
