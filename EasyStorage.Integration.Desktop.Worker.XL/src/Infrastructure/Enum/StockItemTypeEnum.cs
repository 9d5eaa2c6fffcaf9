/*
 * Stock item kinds numbered 1 to 4, read into PurchaseWithProductDbModel.StockItemType.
 */
using System;

namespace EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;
//Source http://doc.cdn.com.pl/optima/dok/api/opisy/str/typ_stocka_enum.html
public enum StockItemTypeEnum
{
    Product = 1,
    ProductSet = 2,
    Cost = 3,
    Service = 4
}
