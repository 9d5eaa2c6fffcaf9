/*
 * Describes one additional field of a sale as a name and a string value, paired with an
 * AdditionalFieldValueType.
 */
using EasyStorage.Common.Modules.Shared.AdditionalField;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.Models
{
    public class SaleAdditionalFieldModel
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public AdditionalFieldValueType Type { get; set; }
    }
}
