/*
 * Accepts values greater than zero; null passes.
 */
using System;
using System.ComponentModel.DataAnnotations;

#nullable enable
namespace EasyStorage.Common.Infrastructure.Validation;

public class PositiveValueAttribute : ValidationAttribute
{
    public PositiveValueAttribute() : base("Field must be positive value.")
    {
    }

    public override bool IsValid(object? value)
    {
        if (value is null)
        {
            return true;
        }

        try
        {
            // Convert.ToDecimal takes numbers and numeric strings in the current culture.
            // Unconvertible or out-of-range input, such as "abc" or double.MaxValue, throws and
            // yields false. 0 fails and 0.001 passes.
            return Convert.ToDecimal(value) > 0;
        }
        catch
        {
            return false;
        }
    }
}
