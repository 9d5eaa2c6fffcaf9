/*
 * Carries one document's id, XlEntityTypeEnum type, company id, GIDLp and a flag telling whether
 * the document is in a buffer.
 */
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Purchase.Models;

public class PurchaseInfoModel
{
    public int Id { get; set; }
    public XlEntityTypeEnum Type { get; set; }
    public int CompanyId { get; set; }
    public int GIDLp { get; set; }
    public bool DocumentInBuffer { get; set; }
}
