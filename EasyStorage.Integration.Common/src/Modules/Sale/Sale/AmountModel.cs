/*
 * Holds an optional decimal amount and an optional currency string; both start null and are
 * changed through public setters.
 */
using EasyStorage.Integration.Common.Resources;
using Newtonsoft.Json;

namespace EasyStorage.Integration.Common.Modules.Sale.Sale
{
    public class AmountModel
    {
        public decimal? Value { get; set; }
        public string? Currency { get; set; }

        public AmountModel() { }
    }
}
