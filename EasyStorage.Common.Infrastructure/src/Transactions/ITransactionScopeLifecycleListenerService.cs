/*
 * Told just before and just after a transaction scope completes.
 */
namespace EasyStorage.Common.Infrastructure.Transactions;

public interface ITransactionScopeLifecycleListenerService
{
    void OnBeforeCompleteTransaction();

    void OnAfterCompleteTransaction();
}
