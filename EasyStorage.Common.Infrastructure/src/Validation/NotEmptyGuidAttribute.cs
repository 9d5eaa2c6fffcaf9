/*
 * Rejects Guid.Empty.
 */
using System;
using System.ComponentModel.DataAnnotations;

#nullable enable
namespace EasyStorage.Common.Infrastructure.Validation;

public class NotEmptyGuidAttribute : ValidationAttribute
{
    public override bool IsValid(object? value)
    {
        // A null value or a non-Guid value passes. A Guid? that holds a value is boxed as a Guid
        // and is checked.
        if (value is Guid guidValue)
        {
            return guidValue != Guid.Empty;
        }

        return true;
    }
}
