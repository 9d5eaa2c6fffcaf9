/*
 * Forecast weight and weight limit as decimals, with one UnitSymbol string shown for both.
 */
using EasyStorage.Common.Modules.Warehouse.Storage;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView
{
    public class GetContainerWeightForecastResponse
    {
        public decimal WeightForecast { get; set; }

        public decimal WeightLimit { get; set; }

        public string UnitSymbol { get; set; }
    }
}
