/*
 * No explicit numbers, so Sale is 0, SalesSale 1, Normal 2.
 */
namespace EasyStorage.Integration.Common.Modules.Sale.Sale
{
    public enum SaleTypeImport
    {
        Sale,
        SalesSale,
        Normal,
    }
}
