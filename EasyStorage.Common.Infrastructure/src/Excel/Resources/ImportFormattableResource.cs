/*
 * Provides each message in the Import resources in two forms. The Get methods return a
 * FormattableResource holding the key name, the resource set name from typeof(Import).Name, and
 * the arguments as a dictionary keyed by parameter name, or null when the message takes none. The
 * methods ending in FormattableString read the text at once through the Import properties, in the
 * culture set on Import.Culture, and pass it to FormattableResourceStringFactory.Create with
 * parallel arrays of argument names and values. Argument names come from nameof, so renaming a
 * parameter changes the name sent with its value.
 */
namespace EasyStorage.Common.Infrastructure.Excel.Resources;

using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Shared.Resources;
using System;
using System.Collections.Generic;

/// <summary>
/// Each message has a pair of methods that use the same key and the same parameter names, so both
/// forms carry identical arguments.
/// </summary>
public static class ImportFormattableResource
{
    public static FormattableResource GetOperationTypeAdd()
        => new FormattableResource(nameof(Import.OperationTypeAdd), typeof(Import).Name, null);

    /// <summary>
    /// Messages without placeholders pass empty name and value arrays, so only the text read from
    /// the resources is wrapped.
    /// </summary>
    public static FormattableString GetOperationTypeAddFormattableString()
        => FormattableResourceStringFactory.Create(Import.OperationTypeAdd, Array.Empty<string>(), Array.Empty<object>());

    public static FormattableResource GetOperationTypeReplace()
        => new FormattableResource(nameof(Import.OperationTypeReplace), typeof(Import).Name, null);

    public static FormattableString GetOperationTypeReplaceFormattableString()
        => FormattableResourceStringFactory.Create(Import.OperationTypeReplace, Array.Empty<string>(), Array.Empty<object>());

    public static FormattableResource GetTitleChooseDataToImport()
        => new FormattableResource(nameof(Import.TitleChooseDataToImport), typeof(Import).Name, null);

    public static FormattableString GetTitleChooseDataToImportFormattableString()
        => FormattableResourceStringFactory.Create(Import.TitleChooseDataToImport, Array.Empty<string>(), Array.Empty<object>());

    public static FormattableResource GetStartImport()
        => new FormattableResource(nameof(Import.StartImport), typeof(Import).Name, null);

    public static FormattableString GetStartImportFormattableString()
        => FormattableResourceStringFactory.Create(Import.StartImport, Array.Empty<string>(), Array.Empty<object>());

    public static FormattableResource GetImportCompleted()
        => new FormattableResource(nameof(Import.ImportCompleted), typeof(Import).Name, null);

    public static FormattableString GetImportCompletedFormattableString()
        => FormattableResourceStringFactory.Create(Import.ImportCompleted, Array.Empty<string>(), Array.Empty<object>());

    public static FormattableResource GetImportFailed()
        => new FormattableResource(nameof(Import.ImportFailed), typeof(Import).Name, null);

    public static FormattableString GetImportFailedFormattableString()
        => FormattableResourceStringFactory.Create(Import.ImportFailed, Array.Empty<string>(), Array.Empty<object>());

    public static FormattableResource GetNoTabsToImport()
        => new FormattableResource(nameof(Import.NoTabsToImport), typeof(Import).Name, null);

    public static FormattableString GetNoTabsToImportFormattableString()
        => FormattableResourceStringFactory.Create(Import.NoTabsToImport, Array.Empty<string>(), Array.Empty<object>());

    public static FormattableResource GetImportInfo()
        => new FormattableResource(nameof(Import.ImportInfo), typeof(Import).Name, null);

    public static FormattableString GetImportInfoFormattableString()
        => FormattableResourceStringFactory.Create(Import.ImportInfo, Array.Empty<string>(), Array.Empty<object>());

    /// <summary>
    /// The limit arrives as text, so the caller formats it; for example, passing "5000" gives a
    /// dictionary with the single entry maxRowsCount = 5000.
    /// </summary>
    public static FormattableResource GetImportMaxRowsLimitExceeded(string maxRowsCount)
        => new FormattableResource(nameof(Import.ImportMaxRowsLimitExceeded), typeof(Import).Name, new Dictionary<string, string>
            {
                [nameof(maxRowsCount)] = maxRowsCount
            });

    /// <summary>
    /// The text is read now, and the one name maxRowsCount is paired with the one value by
    /// position.
    /// </summary>
    public static FormattableString GetImportMaxRowsLimitExceededFormattableString(string maxRowsCount)
        => FormattableResourceStringFactory.Create(Import.ImportMaxRowsLimitExceeded, new [] { nameof(maxRowsCount) }, new object [] { maxRowsCount });

    public static FormattableResource GetMapperBooleanFalse()
        => new FormattableResource(nameof(Import.MapperBooleanFalse), typeof(Import).Name, null);

    public static FormattableString GetMapperBooleanFalseFormattableString()
        => FormattableResourceStringFactory.Create(Import.MapperBooleanFalse, Array.Empty<string>(), Array.Empty<object>());

    public static FormattableResource GetMapperBooleanTrue()
        => new FormattableResource(nameof(Import.MapperBooleanTrue), typeof(Import).Name, null);

    public static FormattableString GetMapperBooleanTrueFormattableString()
        => FormattableResourceStringFactory.Create(Import.MapperBooleanTrue, Array.Empty<string>(), Array.Empty<object>());

    /// <summary>
    /// Both arguments are strings, so a numeric limit is formatted by the caller; ("Name", "50")
    /// gives fieldName = Name and maxLength = 50.
    /// </summary>
    public static FormattableResource GetValidatorMaxLength(string fieldName, string maxLength)
        => new FormattableResource(nameof(Import.ValidatorMaxLength), typeof(Import).Name, new Dictionary<string, string>
            {
                [nameof(fieldName)] = fieldName,
                [nameof(maxLength)] = maxLength
            });

    /// <summary>
    /// The names array and the values array keep the same length and order, because position i of
    /// one describes position i of the other.
    /// </summary>
    public static FormattableString GetValidatorMaxLengthFormattableString(string fieldName, string maxLength)
        => FormattableResourceStringFactory.Create(Import.ValidatorMaxLength, new [] { nameof(fieldName), nameof(maxLength) }, new object [] { fieldName, maxLength });

    public static FormattableResource GetValidatorRequired(string fieldName)
        => new FormattableResource(nameof(Import.ValidatorRequired), typeof(Import).Name, new Dictionary<string, string>
            {
                [nameof(fieldName)] = fieldName
            });

    public static FormattableString GetValidatorRequiredFormattableString(string fieldName)
        => FormattableResourceStringFactory.Create(Import.ValidatorRequired, new [] { nameof(fieldName) }, new object [] { fieldName });

    /// <summary>
    /// Unlike the other validators, the value comes before the field name here, in the parameters,
    /// in the dictionary and in both arrays.
    /// </summary>
    public static FormattableResource GetValidatorValueNotFound(string value, string fieldName)
        => new FormattableResource(nameof(Import.ValidatorValueNotFound), typeof(Import).Name, new Dictionary<string, string>
            {
                [nameof(value)] = value,
                [nameof(fieldName)] = fieldName
            });

    public static FormattableString GetValidatorValueNotFoundFormattableString(string value, string fieldName)
        => FormattableResourceStringFactory.Create(Import.ValidatorValueNotFound, new [] { nameof(value), nameof(fieldName) }, new object [] { value, fieldName });

    public static FormattableResource GetErrorSavingData()
        => new FormattableResource(nameof(Import.ErrorSavingData), typeof(Import).Name, null);

    public static FormattableString GetErrorSavingDataFormattableString()
        => FormattableResourceStringFactory.Create(Import.ErrorSavingData, Array.Empty<string>(), Array.Empty<object>());

    /// <summary>
    /// All field names travel in one string, so the caller joins them before calling; there is no
    /// entry for each field.
    /// </summary>
    public static FormattableResource GetValidatorAnyRequiredField(string fieldNames)
        => new FormattableResource(nameof(Import.ValidatorAnyRequiredField), typeof(Import).Name, new Dictionary<string, string>
            {
                [nameof(fieldNames)] = fieldNames
            });

    public static FormattableString GetValidatorAnyRequiredFieldFormattableString(string fieldNames)
        => FormattableResourceStringFactory.Create(Import.ValidatorAnyRequiredField, new [] { nameof(fieldNames) }, new object [] { fieldNames });

    /// <summary>
    /// The parameter name minExclusiveValue is also the argument key, so renaming it changes the
    /// name the message receives.
    /// </summary>
    public static FormattableResource GetValidatorGreaterThan(string fieldName, string minExclusiveValue)
        => new FormattableResource(nameof(Import.ValidatorGreaterThan), typeof(Import).Name, new Dictionary<string, string>
            {
                [nameof(fieldName)] = fieldName,
                [nameof(minExclusiveValue)] = minExclusiveValue
            });

    public static FormattableString GetValidatorGreaterThanFormattableString(string fieldName, string minExclusiveValue)
        => FormattableResourceStringFactory.Create(Import.ValidatorGreaterThan, new [] { nameof(fieldName), nameof(minExclusiveValue) }, new object [] { fieldName, minExclusiveValue });

    /// <summary>
    /// Three entries are built: fieldName, minInclusive and maxInclusive. A null bound is stored as
    /// a null value, because indexer assignment accepts nulls.
    /// </summary>
    public static FormattableResource GetValidatorValueOutOfRange(string fieldName, string minInclusive, string maxInclusive)
        => new FormattableResource(nameof(Import.ValidatorValueOutOfRange), typeof(Import).Name, new Dictionary<string, string>
            {
                [nameof(fieldName)] = fieldName,
                [nameof(minInclusive)] = minInclusive,
                [nameof(maxInclusive)] = maxInclusive
            });

    public static FormattableString GetValidatorValueOutOfRangeFormattableString(string fieldName, string minInclusive, string maxInclusive)
        => FormattableResourceStringFactory.Create(Import.ValidatorValueOutOfRange, new [] { nameof(fieldName), nameof(minInclusive), nameof(maxInclusive) }, new object [] { fieldName, minInclusive, maxInclusive });

    public static FormattableResource GetImportImportedFileHasErrors()
        => new FormattableResource(nameof(Import.ImportImportedFileHasErrors), typeof(Import).Name, null);

    public static FormattableString GetImportImportedFileHasErrorsFormattableString()
        => FormattableResourceStringFactory.Create(Import.ImportImportedFileHasErrors, Array.Empty<string>(), Array.Empty<object>());

    /// <summary>
    /// The duplicated value is the only argument, and no field name is included.
    /// </summary>
    public static FormattableResource GetValidatorDuplicatedValue(string value)
        => new FormattableResource(nameof(Import.ValidatorDuplicatedValue), typeof(Import).Name, new Dictionary<string, string>
            {
                [nameof(value)] = value
            });

    public static FormattableString GetValidatorDuplicatedValueFormattableString(string value)
        => FormattableResourceStringFactory.Create(Import.ValidatorDuplicatedValue, new [] { nameof(value) }, new object [] { value });
}
