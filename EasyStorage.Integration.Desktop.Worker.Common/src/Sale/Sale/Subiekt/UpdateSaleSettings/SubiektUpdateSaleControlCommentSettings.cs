/*
 * Immutable settings for writing a control comment onto a Subiekt sale document. Every value is
 * fixed through the constructor, which passes the connection string and document id on to
 * SubiektUpdateSaleSettingsBase and keeps the rest itself.
 */
namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.Subiekt.UpdateSaleSettings;

public class SubiektUpdateSaleControlCommentSettings : SubiektUpdateSaleSettingsBase
{
    /// <summary>
    /// No argument is checked here, so null strings are stored exactly as passed.
    /// </summary>
    public SubiektUpdateSaleControlCommentSettings(string connectionString, int saleDocumentId, string saleReferenceType, string controlComment, bool rewriteCommentFromZkToTargetDocument)
        : base(connectionString, saleDocumentId)
    {
        SaleReferenceType = saleReferenceType;
        ControlComment = controlComment;
        RewriteCommentFromZkToTargetDocument = rewriteCommentFromZkToTargetDocument;
    }

    public string SaleReferenceType { get; }
    public string ControlComment { get; }
    public bool RewriteCommentFromZkToTargetDocument { get; }
}
