/*
 * Accepts zero or greater; null passes.
 */
using System;
using System.ComponentModel.DataAnnotations;

#nullable enable
namespace EasyStorage.Common.Infrastructure.Validation;

public class ZeroOrPositiveValueAttribute : ValidationAttribute
{
    public ZeroOrPositiveValueAttribute() : base("Field must be zero or positive value.")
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
            // Converts in the same way as PositiveValueAttribute, but 0 passes here and -0.01
            // fails. Any value that cannot be converted, or overflows decimal, gives false.
            return Convert.ToDecimal(value) >= 0;
        }
        catch
        {
            return false;
        }
    }
}
