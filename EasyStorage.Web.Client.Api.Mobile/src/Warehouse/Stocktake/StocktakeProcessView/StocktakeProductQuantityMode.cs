namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Stocktake.StocktakeProcessView
{
    /// <summary>
    /// Whether a counted quantity is added to the one already counted or replaces it.
    /// </summary>
    public enum StocktakeProductQuantityMode
    {
        AddToCurrentQuantity = 0,
        SetQuantity = 1
    }
}
