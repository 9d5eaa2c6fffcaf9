/*
 * Opens transaction scopes with a chosen isolation level.
 */
namespace EasyStorage.Common.Infrastructure.Transactions;

public interface ITransactionScopeService
{
    ITransactionScope CreateReadCommitted(bool requireNew = false);

    ITransactionScope CreateReadUncommitted(bool requireNew = false);

    ITransactionScope Supress();
}
