/*
 * Value types of an additional field; each has one parser in AdditionalFieldParserService.
 */
namespace EasyStorage.Common.Modules.Shared.AdditionalField;

public enum AdditionalFieldValueType
{
    Text = 0,
    Number = 1,
    Date = 2
}
