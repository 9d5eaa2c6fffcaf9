/*
 * Paging settings for an XL stock export, with products and product-sets groups (export flag,
 * last-imported id, nullable exact id), attribute-based set-as-product marking, and one DateTime
 * per group for the last import with update. Both DateTime values are non-nullable and equal
 * DateTime.MinValue when left unset.
 */
using System;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.XL;

public class XLGetStockItemsForExportSettings : IGetStockItemsForExportSettings
{
    public string ConnectionString { get; set; }
    public int PageNumber { get; set; }
    public int PageSize { get; set; }
    public int LastImportedProductId { get; set; }
    public int LastImportedProductSetId { get; set; }
    public int? ExactProductId { get; set; }
    public bool ExportProducts { get; set; }
    public int? ExactProductSetId { get; set; }
    public bool ExportProductsSets { get; set; }
    public string WmsProductSetAsProductAttributeName { get; set; }
    public string WmsProductSetAsProductAttributeValue { get; set; }
    public DateTime LastProductImportWithUpdateDateTime { get; set; }
    public DateTime LastProductSetImportWithUpdateDateTime { get; set; }
}
