/*
 * Lets an exception supply its own message text for clients.
 */
namespace EasyStorage.Common.Infrastructure.Exceptions;

public interface IClientFormattedErrorProvider
{
    string FormatErrorForClient();
}
