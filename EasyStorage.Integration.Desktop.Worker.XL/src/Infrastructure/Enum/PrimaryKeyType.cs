/*
 * Internal key type codes; the product category code is the product code negated.
 */
namespace EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;

internal enum PrimaryKeyType
{
    ProductCategory = -16,
    Product = 16,
}
