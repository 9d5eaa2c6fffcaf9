/*
 * Mutable carrier for a sale's id, XL entity type and company id.
 */
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Models;

public class SaleInfoModel
{
    public int Id { get; set; }

    public XlEntityTypeEnum Type { get; set; }

    public int CompanyId { get; set; }
}
