/*
 * Creates ambient System.Transactions scopes with a chosen isolation level and wraps them so
 * registered listeners are told about completion. Read-committed and read-uncommitted scopes get
 * every listener, while a suppressed scope gets none. Async flow is enabled on each scope so the
 * ambient transaction follows the code across awaits.
 */
using System.Transactions;

namespace EasyStorage.Common.Infrastructure.Transactions;


public class TransactionScopeService : ITransactionScopeService
{
    private readonly ITransactionScopeLifecycleListenerService[] _transactionScopeOnCompleteListeners;

    public TransactionScopeService(
        IEnumerable<ITransactionScopeLifecycleListenerService> transactionScopeDecorator)
    {
        // Listeners are copied once into an array that every scope from this service shares, and
        // they run in registration order.
        _transactionScopeOnCompleteListeners = transactionScopeDecorator.ToArray();
    }

    public ITransactionScope CreateReadCommitted(bool requireNew = false)
    {
        // Required joins an enclosing ambient transaction if one exists. With requireNew, an
        // independent transaction is started that commits or rolls back on its own.
        return new TransactionScope(new System.Transactions.TransactionScope(
                requireNew
                    ? TransactionScopeOption.RequiresNew
                    : TransactionScopeOption.Required,
                new TransactionOptions()
                {
                    IsolationLevel = IsolationLevel.ReadCommitted
                },
                TransactionScopeAsyncFlowOption.Enabled),
            _transactionScopeOnCompleteListeners);
    }

    public ITransactionScope CreateReadUncommitted(bool requireNew = false)
    {
        return new TransactionScope(new System.Transactions.TransactionScope(
                requireNew
                    ? TransactionScopeOption.RequiresNew
                    : TransactionScopeOption.Required,
                new TransactionOptions()
                {
                    IsolationLevel = IsolationLevel.ReadUncommitted
                },
                TransactionScopeAsyncFlowOption.Enabled),
            _transactionScopeOnCompleteListeners);
    }

    public ITransactionScope Supress()
    {
        // Suppress runs the enclosed work outside any ambient transaction, so listeners have
        // nothing to react to.
        return new TransactionScope(new System.Transactions.TransactionScope(TransactionScopeOption.Suppress,
            TransactionScopeAsyncFlowOption.Enabled), Array.Empty<ITransactionScopeLifecycleListenerService>());
    }

    public class TransactionScope : ITransactionScope
    {
        private readonly System.Transactions.TransactionScope _transactionScope;
        private readonly ITransactionScopeLifecycleListenerService[] _transactionScopeOnCompleteListeners;

        public TransactionScope(System.Transactions.TransactionScope transactionScope,
            ITransactionScopeLifecycleListenerService[] transactionScopeOnCompleteListeners)
        {
            _transactionScope = transactionScope;
            _transactionScopeOnCompleteListeners = transactionScopeOnCompleteListeners;
        }

        public void Dispose()
        {
            _transactionScope.Dispose();
        }

        /// <summary>
        /// Before-listeners run first, so if one throws, the scope stays uncompleted and disposing
        /// it rolls back. After-listeners run once the scope is marked complete, but the commit
        /// itself happens only when the outermost scope is disposed.
        /// </summary>
        public void Complete()
        {
            foreach (var transactionScopeOnCompleteListener in _transactionScopeOnCompleteListeners)
            {
                transactionScopeOnCompleteListener.OnBeforeCompleteTransaction();
            }

            _transactionScope.Complete();

            foreach (var transactionScopeOnCompleteListener in _transactionScopeOnCompleteListeners)
            {
                transactionScopeOnCompleteListener.OnAfterCompleteTransaction();
            }
        }
    }
}
