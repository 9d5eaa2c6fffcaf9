/*
 * Creates System.Transactions scopes with async flow enabled and wraps each one so that Complete
 * notifies lifecycle listeners before and after completing. Read-committed and read-uncommitted
 * scopes share the one listener array taken at construction. Suppressed scopes get an empty array,
 * so their Complete notifies no one.
 */
using System.Transactions;

namespace EasyStorage.Common.Infrastructure.Transactions;

public class TransactionScopeService : ITransactionScopeService
{
    private readonly ITransactionScopeLifecycleListenerService[] _transactionScopeOnCompleteListeners;

    public TransactionScopeService(
        IEnumerable<ITransactionScopeLifecycleListenerService> transactionScopeDecorator)
    {
        // The listeners are copied into an array once, and every scope this service creates shares
        // that array.
        _transactionScopeOnCompleteListeners = transactionScopeDecorator.ToArray();
    }

    /// <summary>
    /// With requireNew false, Required joins any ambient transaction, and System.Transactions
    /// throws if the ambient isolation level differs. Async flow carries the ambient transaction
    /// across await.
    /// </summary>
    public ITransactionScope CreateReadCommitted(bool requireNew = false)
    {
        return new TransactionScope(
            new System.Transactions.TransactionScope(
                requireNew ? TransactionScopeOption.RequiresNew : TransactionScopeOption.Required,
                new TransactionOptions() { IsolationLevel = IsolationLevel.ReadCommitted },
                TransactionScopeAsyncFlowOption.Enabled), _transactionScopeOnCompleteListeners);
    }

    public ITransactionScope CreateReadUncommitted(bool requireNew = false)
    {
        return new TransactionScope(
            new System.Transactions.TransactionScope(
                requireNew ? TransactionScopeOption.RequiresNew : TransactionScopeOption.Required,
                new TransactionOptions() { IsolationLevel = IsolationLevel.ReadUncommitted },
                TransactionScopeAsyncFlowOption.Enabled), _transactionScopeOnCompleteListeners);
    }

    /// <summary>
    /// Code inside this scope runs with no ambient transaction.
    /// </summary>
    public ITransactionScope Supress()
    {
        return new TransactionScope(
            new System.Transactions.TransactionScope(
                TransactionScopeOption.Suppress,
                TransactionScopeAsyncFlowOption.Enabled), Array.Empty<ITransactionScopeLifecycleListenerService>());
    }

    public class TransactionScope : ITransactionScope
    {
        private readonly System.Transactions.TransactionScope _transactionScope;
        private readonly ITransactionScopeLifecycleListenerService[] _transactionScopeOnCompleteListeners;

        public TransactionScope(
            System.Transactions.TransactionScope transactionScope,
            ITransactionScopeLifecycleListenerService[] transactionScopeOnCompleteListeners)
        {
            _transactionScope = transactionScope;
            _transactionScopeOnCompleteListeners = transactionScopeOnCompleteListeners;
        }

        /// <summary>
        /// Disposing a scope without calling Complete rolls back; for a root scope, the commit
        /// itself happens here.
        /// </summary>
        public void Dispose()
        {
            _transactionScope.Dispose();
        }

        /// <summary>
        /// The order is: before-listeners, then Complete, then after-listeners. If a
        /// before-listener throws, Complete is skipped and Dispose rolls back. Because the commit
        /// happens only at Dispose, after-listeners run before the data is committed.
        /// </summary>
        public void Complete()
        {
            foreach (var onCompleteListener in _transactionScopeOnCompleteListeners)
                onCompleteListener.OnBeforeCompleteTransaction();

            _transactionScope.Complete();

            foreach (var onCompleteListener in _transactionScopeOnCompleteListeners)
                onCompleteListener.OnAfterCompleteTransaction();
        }
    }
}
