/*
 * Autocomplete request with the search text and a result count that is 20 unless set.
 */
namespace EasyStorage.Common.Infrastructure.Api;

public class AutoCompleteDataModel<T>
{
    public string SearchText { get; set; }
    public int Take { get; set; } = 20;
}
