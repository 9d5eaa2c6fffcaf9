/*
 * An open transaction scope: Complete commits it, Dispose without Complete rolls it back.
 */
namespace EasyStorage.Common.Infrastructure.Transactions;

public interface ITransactionScope : IDisposable
{
    void Complete();
}
