/*
 * Stock item kinds, each coded as a distinct power of two from 1 to 16.
 */
namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Enums;

public enum SubiektStockItemType
{
	Product = 1,
	Service = 2,
	Package = 4,
	ProductSet = 8,
	Fee = 16
}
