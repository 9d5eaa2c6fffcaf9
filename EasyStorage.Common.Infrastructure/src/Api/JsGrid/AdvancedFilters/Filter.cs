/*
 * One grid filter condition: a field name, a comparison operator, a value type and a list of
 * values. The values are held as strings whatever the FilterType, so they need parsing according
 * to Type.
 */
namespace EasyStorage.Common.Infrastructure.Api.JsGrid.AdvancedFilters;

public class Filter
{
    public string FilterName { get; set; }
    public OperatorType Operator { get; set; }
    public List<string> Values { get; set; }
    public FilterType Type { get; set; }
}

public enum FilterType
{
    Text = 0,
    MultiValue = 1,
    SingleValue = 2,
    Boolean = 3,
    DateTime = 4,
    DateOnly = 5
}

public enum OperatorType
{
    Equals = 0,
    NotEquals = 1,
    Contains = 2,
    StartsWith = 3,
    EndsWith = 4,
    NotContains = 5,
    GreaterThan = 6,
    GreaterThanOrEqual = 7,
    LessThan = 8,
    LessThanOrEqual = 9
}
