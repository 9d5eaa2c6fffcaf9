/*
 * Errors raised while verifying a sale request; one reports that the current sale state is
 * invalid.
 */
namespace EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;

public abstract class VerifySaleRequestBaseRequestException : RequestException
{
}

public sealed class InvalidCurrentSaleStateException : VerifySaleRequestBaseRequestException
{
    public override string ErrorCode => "invalid_current_sale_state";
}
