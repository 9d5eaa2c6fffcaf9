namespace EasyStorage.Mobile.Android.Modules.Purchase.Delivery.DeliveryProcessView.Fragments
{
    /// <summary>
    /// The tabs of the delivery process, in the order the view pager shows them.
    /// </summary>
    public enum PageNumber
    {
        DeliveryInfo = 0,
        Add = 1,
        Product = 2,
        Container = 3
    }
}
