/*
 * Plain text/value pairs for list entries, plus a subclass that carries one extra value of any
 * type.
 */
namespace EasyStorage.Common.Infrastructure.Lists
{
    public class ListItemModel<T>
    {
        public string Text { get; set; }
        public T Value { get; set; }
    }

    public class ListItemModelWithAdditionalData<T, TAdditionalData> : ListItemModel<T>
    {
        public TAdditionalData AdditionalData { get; set; }
    }
}
