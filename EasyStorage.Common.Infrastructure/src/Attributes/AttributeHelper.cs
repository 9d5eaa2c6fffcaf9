/*
 * Finds a property on the given type by name, ignoring case, and returns the maximum length from
 * its StringLength attribute. It returns null when either the property or the attribute is
 * missing.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace EasyStorage.Common.Infrastructure.Attributes;

public static class AttributeHelper
{
    public static int? GetStringMaxLengthAttributeValue(Type clasType, string propertyName)
    {
        var property = clasType
            .GetProperties()
            .FirstOrDefault(p => p.Name.Equals(propertyName, StringComparison.OrdinalIgnoreCase));

        return (property?.GetCustomAttributes()
                   .FirstOrDefault(a => a is StringLengthAttribute)
               as StringLengthAttribute)?.MaximumLength;
    }
}
