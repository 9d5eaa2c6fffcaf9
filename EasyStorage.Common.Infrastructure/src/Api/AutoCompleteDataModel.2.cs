/*
 * Auto-complete request settings: the text to search by, and how many records to return, which
 * defaults to 20.
 */
namespace EasyStorage.Common.Infrastructure.Api
{
    public class AutoCompleteDataModel<T>
    {
        /// <summary>
        /// Text by which system will search records.
        /// </summary>
        public string SearchText { get; set; }

        /// <summary>
        /// How many records will be returned in single auto complete request.
        /// </summary>
        public int Take { get; set; } = 20;
    }
}
