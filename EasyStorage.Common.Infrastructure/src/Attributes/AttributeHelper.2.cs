/*
 * Reads the StringLength maximum declared on a named property of a type, returning null when the
 * property or the attribute is absent.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace EasyStorage.Common.Infrastructure.Attributes
{
    public static class AttributeHelper
    {
        public static int? GetStringMaxLengthAttributeValue(Type clasType, string propertyName)
        {
            // The name match ignores case, and the first matching public property wins.
            var prop = clasType.GetProperties().FirstOrDefault(p =>
                p.Name.Equals(propertyName, StringComparison.OrdinalIgnoreCase));

            var foundAttr = prop?.GetCustomAttributes(false).FirstOrDefault(a => a is StringLengthAttribute);

            var val = foundAttr as StringLengthAttribute;

            return val?.MaximumLength;
        }
    }
}
