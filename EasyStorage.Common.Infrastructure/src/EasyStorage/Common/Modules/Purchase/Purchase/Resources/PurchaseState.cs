using System.Resources;

namespace EasyStorage.Common.Modules.Purchase.Purchase.Resources;

/// <summary>
/// The display names of <see cref="Purchase.PurchaseState"/>, as the workers write them into the ERP documents.
/// </summary>
public class PurchaseState
{
    private static ResourceManager? resourceMan;

    public static ResourceManager ResourceManager =>
        resourceMan ??= new ResourceManager("EasyStorage.Common.Modules.Purchase.Purchase.Resources.PurchaseState", typeof(PurchaseState).Assembly);
}
