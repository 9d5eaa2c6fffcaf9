using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Models.Shared;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView;

namespace EasyStorage.Mobile.Core.Modules.Common.Services;

/// <summary>
/// Service for printing sale waybills
/// </summary>
public class PrintWaybillService
{
    readonly IBaseClassAggregatedService _baseClassAggregatedService;

    public PrintWaybillService(IBaseClassAggregatedService baseClassAggregatedService)
    {
        _baseClassAggregatedService = baseClassAggregatedService;
    }

    /// <summary>
    /// Print waybill for a single sale
    /// </summary>
    /// <param name="saleId">Sale ID</param>
    public async Task PrintSaleWaybill(Guid saleId)
    {
        await PrintWaybillsInternal(new List<Guid> { saleId });
    }

    /// <summary>
    /// Print waybills for multiple sales
    /// </summary>
    /// <param name="saleIds">List of Sale IDs</param>
    public async Task PrintSaleWaybills(List<Guid> saleIds)
    {
        await PrintWaybillsInternal(saleIds);
    }

    /// <summary>
    /// Internal method for printing waybills
    /// </summary>
    /// <param name="saleIds">List of Sale IDs</param>
    async Task PrintWaybillsInternal(List<Guid> saleIds)
    {
        // Check printer configuration
        var printerId = _baseClassAggregatedService.GlobalStateService.CurrentUserControlZoneSettings.PrinterId;
        var zoneId = _baseClassAggregatedService.GlobalStateService.CurrentUserControlZoneSettings.ControlZoneId;

        if (string.IsNullOrWhiteSpace(printerId))
        {
            var zoneName = GetControlZoneName(zoneId);
            var message = string.Format(_baseClassAggregatedService.LocalizationService.GetString("sale_waybill_printer_not_configured"), zoneName);
            _baseClassAggregatedService.NotificationService.Notify(message);
            return;
        }

        try
        {
            // Call API endpoint
            var request = new PrintSaleWaybillsRequest(saleIds, printerId, zoneId);
            var response = await _baseClassAggregatedService.HttpApiClientFactory
                .GetMobileApiAuthorizedClient()
                .Execute<PrintSaleWaybillsResponse>(request);

            // Handle response
            if (response.Success)
            {
                return;
            }

            _baseClassAggregatedService.NotificationService.Notify(_baseClassAggregatedService.LocalizationService.GetString("sale_waybill_print_error"));
        }
        catch (Exception)
        {
            _baseClassAggregatedService.NotificationService.Notify(_baseClassAggregatedService.LocalizationService.GetString("sale_waybill_print_error"));
        }
    }

    /// <summary>
    /// Helper method to get control zone name by ID
    /// </summary>
    /// <param name="controlZoneId">Control zone ID</param>
    /// <returns>Zone name or zone ID as fallback</returns>
    string GetControlZoneName(int controlZoneId)
    {
        var zone = _baseClassAggregatedService.GlobalStateService.ServerSideZones?.Find(z => z.Id == controlZoneId);
        return zone?.Name ?? controlZoneId.ToString();
    }
}
