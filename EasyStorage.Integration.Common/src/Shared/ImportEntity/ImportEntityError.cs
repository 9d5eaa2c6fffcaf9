/*
 * IImportEntity outcome that carries the reference together with an exception in place of an
 * entity; both are set once in the constructor.
 */
namespace EasyStorage.Integration.Common.Shared.ImportEntity
{
    public class ImportEntityError<TReferenceType, TEntityType> : IImportEntity<TReferenceType>
    {
        public TReferenceType Reference { get; }
        public System.Exception Exception { get; }

        public ImportEntityError(
            TReferenceType reference,
            System.Exception exception
        )
        {
            Reference = reference;
            Exception = exception;
        }
    }
}
