/*
 * Settable name and value pair; Name stays null until assigned.
 */
namespace EasyStorage.Integration.Common.Modules.Shared.AdditionalField;

public class ImportAdditionalField : IImportAdditionalField
{
    public string Name { get; set; }
    public string? Value { get; set; }

    public ImportAdditionalField() { }
}
