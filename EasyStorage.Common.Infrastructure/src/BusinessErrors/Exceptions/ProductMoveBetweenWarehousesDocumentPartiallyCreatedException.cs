/*
 * Error for a document moving products between warehouses that was only partly created, optionally
 * wrapping the cause.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public class ProductMoveBetweenWarehousesDocumentPartiallyCreatedException : BusinessException
{
    public override string ErrorCode => "product_move_between_warehouses_document_partially_created";

    public ProductMoveBetweenWarehousesDocumentPartiallyCreatedException()
    { }

    /// <summary>
    /// A null innerException throws, since its Message is read before the base call.
    /// </summary>
    public ProductMoveBetweenWarehousesDocumentPartiallyCreatedException(Exception innerException) : base(innerException)
    {
    }
}
