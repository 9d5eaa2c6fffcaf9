/*
 * Detail-free error whose code reports a missing document.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class DocumentDoesntExistException : BusinessException
{
    public override string ErrorCode => "document_doesnt_exist";
}
