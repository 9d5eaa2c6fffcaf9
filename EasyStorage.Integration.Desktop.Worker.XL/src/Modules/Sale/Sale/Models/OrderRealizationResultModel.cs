/*
 * Read-only outcome of realizing an order: a success flag plus the id, number and XL entity type
 * of the resulting target document, all fixed once by the constructor. TargetDocumentId is
 * nullable, so a result may carry no target id.
 */
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Models;

public class OrderRealizationResultModel
{
    public bool Successs { get; }

    public int? TargetDocumentId { get; }

    public string TargetDocumentNumber { get; }

    public XlEntityTypeEnum TargetDocumentType { get; }

    public OrderRealizationResultModel(bool successs, int? targetDocumentId, string targetDocumentNumber, XlEntityTypeEnum targetDocumentType)
    {
        Successs = successs;
        TargetDocumentId = targetDocumentId;
        TargetDocumentType = targetDocumentType;
        TargetDocumentNumber = targetDocumentNumber;
    }
}
