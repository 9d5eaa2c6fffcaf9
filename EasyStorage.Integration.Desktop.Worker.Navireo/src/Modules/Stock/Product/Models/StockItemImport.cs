using EasyStorage.Integration.Common.Modules.Stock.Product;
using EasyStorage.Integration.Common.Modules.Stock.Shared;
using EasyStorage.Integration.Common.Shared.ImportEntity;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Stock.Product.Models;

/// <summary>
/// One Navireo product as the stock export hands it on, referenced by its id, main barcode and symbol.
/// </summary>
public record StockItemImport(
    int ProductId,
    string Code,
    string Name,
    string Barcode,
    string? Description,
    string? ProducerCode,
    string? ProducerName,
    decimal Weight,
    string MeasurementUnitSymbol,
    int? ProductGroupId,
    string? ProductGroupName,
    ProductAdditionalBarcodeImport[] AdditionalBarcode) : IImportEntity<StockItemImportEntityReference>
{
    public StockItemImportEntityReference Reference => new(ProductId.ToString(), Barcode, Code);
}
