/*
 * Contract for adding a document attribute, plus the result type that reports the outcome without
 * throwing.
 */
namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Document;

public interface IDocumentAttributeService
{
    AddDocumentAttributeResult AddDocumentAttribute(string connectionString, int docType, int docId, int companyId, int attributeId, string attributeValue);

    string GetInsertAttributeSql(int docType, int docId, int companyId, int attributeId, string attributeValue);
}

public class AddDocumentAttributeResult
{
    public bool Success { get; }

    /// <summary>
    /// Null on success in DocumentAttributeService, otherwise the zero-row notice or the exception
    /// text.
    /// </summary>
    public string Message { get; }

    public AddDocumentAttributeResult(bool success, string message)
    {
        Success = success;
        Message = message;
    }
}
