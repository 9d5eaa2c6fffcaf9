/*
 * Abstract base for Subiekt sale-update settings. It fixes the connection string and sale document
 * id at construction, and derived classes add read-only data of their own.
 */
namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.Subiekt.UpdateSaleSettings;

public abstract class SubiektUpdateSaleSettingsBase : IUpdateSaleSettings
{
    protected SubiektUpdateSaleSettingsBase(string connectionString, int saleDocumentId)
    {
        ConnectionString = connectionString;
        SaleDocumentId = saleDocumentId;
    }

    public string ConnectionString { get; }
    public int SaleDocumentId { get; }
}
