/*
 * Plain data holders with no logic. One shape is a document result with a number and per-position
 * outcomes that pair the requested quantity with the quantity set, plus product and warehouse
 * references. The other two carry XL column-named fields for order lines and order header
 * metadata. The only outside type used is XlEntityTypeEnum, for the target document type.
 */
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Warehouse.Documents.Models.ZsTargetDocument;

public class CreateDefaultTargetDocumentPositionResult
{
    public string ProductReference { get; set; }

    public int ProductQuantityToSet { get; set; }

    public int ProductQuantitySet { get; set; }

    public string WarehouseReference { get; set; }
}

public class CreateDefaultTargetDocumentResult
{
    public string DocumentNumber { get; set; }

    /// <summary>
    /// No initialiser, so this stays null until the code that fills the result assigns a list.
    /// </summary>
    public List<CreateDefaultTargetDocumentPositionResult> CreateDocumentPositionsResult { get; set; }
}

public class ZsOrderItem
{
    public int ZaE_GIDNumer { get; set; }

    /// <summary>
    /// Prices are held as strings, not numbers, so any arithmetic on them needs parsing first.
    /// </summary>
    public string ZaE_TwrKod { get; set; }

    /// <summary>
    /// Catalogue price.
    /// </summary>
    public string ZaE_CenaKatalogowa { get; set; }

    /// <summary>
    /// 'Agreed' price.
    /// </summary>
    public string ZaE_CenaUzgodniona { get; set; }

    public int ZaE_GIDLp { get; set; }

    public int Zae_Ilosc { get; set; }
}

public class ZsOrderMetadata
{
    public int ZaN_GIDNumer { get; set; }

    public int ZaN_GIDLp { get; set; }

    public string DocumentNumber { get; set; }

    /// <summary>
    /// Typed as XlEntityTypeEnum rather than a raw int, unlike the GID fields around it.
    /// </summary>
    public XlEntityTypeEnum TargetDocumentType { get; set; }
    
    public int Knt_GIDNumer { get; set; }
    
    public string Knt_Akronim { get; set; }

    public bool OrderInBuffer { get; set; }
}
