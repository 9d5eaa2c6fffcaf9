/*
 * Turns the raw text of an additional field of one value type into its typed value.
 */
namespace EasyStorage.Common.Modules.Shared.AdditionalField;

public interface IAdditionalFieldParser
{
    AdditionalFieldValueType ValueType { get; }

    object Parse(string rawValue);
}
