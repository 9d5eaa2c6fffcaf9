/*
 * IImportEntity outcome that pairs the reference with a warning description and an optional
 * metadata object, which defaults to null; it holds no entity and is immutable.
 */
namespace EasyStorage.Integration.Common.Shared.ImportEntity
{
    public class ImportEntityWarning<TReferenceType, TEntityType> : IImportEntity<TReferenceType>
    {
        public TReferenceType Reference { get; }
        public string Description { get; }
        public object? DescriptionMetadata { get; }

        public ImportEntityWarning(
            TReferenceType reference,
            string description,
            object? descriptionMetadata = null
        )
        {
            Reference = reference;
            Description = description;
            DescriptionMetadata = descriptionMetadata;
        }
    }
}
