/*
 * Fails a collection that holds any null element.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

#nullable enable
namespace EasyStorage.Common.Infrastructure.Validation;

public class NoNullElementsAttribute : ValidationAttribute
{
    public override bool IsValid(object? value)
    {
        // Only collections of reference types match, through covariance; a List<int> or null is
        // not matched and passes. An empty collection passes.
        if (value is IEnumerable<object?> collection)
        {
            return collection.All(e => e is not null);
        }

        return true;
    }
}
