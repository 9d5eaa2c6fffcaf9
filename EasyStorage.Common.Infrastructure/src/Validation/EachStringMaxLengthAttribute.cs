/*
 * Validation attribute that limits the length of every string in a string collection.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

#nullable enable
namespace EasyStorage.Common.Infrastructure.Validation;

public class EachStringMaxLengthAttribute : ValidationAttribute
{
    private readonly int _maxLength;

    public EachStringMaxLengthAttribute(int maxLength)
    {
        _maxLength = maxLength;
    }

    protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
    {
        // Null values, and values that are not string collections, pass.
        if (value is IEnumerable<string?> list)
        {
            // Items are trimmed and blank ones dropped before the check, so with max 3, "  abc  "
            // and "   " both pass.
            var stringEnumerable = list.Select(v => v?.Trim())
                .Where(v => !string.IsNullOrWhiteSpace(v));
            var result = stringEnumerable.ToList();
            foreach (string? item in result)
            {
                if (item is not null && item.Length > _maxLength)
                {
                    // Returns the first violation only; later items are not examined.
                    return new ValidationResult($"Each item in {validationContext.DisplayName} must be {_maxLength} characters or less.");
                }
            }
        }

        return ValidationResult.Success;
    }
}
