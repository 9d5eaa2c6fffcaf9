/*
 * Import outcome that pairs a reference with an optional entity; both properties stay settable
 * after construction.
 */
namespace EasyStorage.Integration.Common.Shared.ImportEntity
{
    public class ImportEntity<TReferenceType, TEntityType> : IImportEntity<TReferenceType>
    {
        public TEntityType? Entity { get; set; }
        public TReferenceType Reference { get; set; }

        public ImportEntity(
            TReferenceType reference,
            TEntityType? entity
        )
        {
            Reference = reference;
            Entity = entity;
        }
    }
}
