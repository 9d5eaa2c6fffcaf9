/*
 * Holds what processing one verified Subiekt sale needs: operator login and password, a connection
 * string, the document id and its reference type, and the chosen ZkOrderRealizationDocumentType
 * value.
 */
using EasyStorage.Integration.Common.Modules.Configuration.IntegrationExternal.Subiekt.Enums;

namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.Subiekt;

public class SubiektProcessVerifiedSaleSettings : IProcessVerifiedSaleSettings
{
    public string OperatorLogin { get; set; }
    public string OperatorPassword { get; set; }
    public string ConnectionString { get; set; }
    public int DocumentId { get; set; }
    public string DocumentReferenceType { get; set; }
    public SubiektZkOrderRealizationDocumentTypeEnum ZkOrderRealizationDocumentType { get; set; }
}
