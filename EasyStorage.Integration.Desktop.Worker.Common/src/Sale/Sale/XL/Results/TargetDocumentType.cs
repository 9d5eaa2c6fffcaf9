namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.XL.Results;

/// <summary>
/// None is a constant zero, so it compares with any enum that holds the target document type.
/// </summary>
public static class TargetDocumentType
{
    public const int None = 0;
}
