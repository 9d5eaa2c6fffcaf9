/*
 * Forwards a sale state update, with every value taken from the settings message, to
 * SaleUpdateDbService.UpdateESState on the connection string that the settings carry.
 */
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Sale.Sale.XL;
using EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.Db;
using System.Threading.Tasks;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Sale.Sale.Services.Update
{
    public class UpdateSaleStateService
    {
        private readonly SaleUpdateDbService _saleUpdateDbService;

        public UpdateSaleStateService(SaleUpdateDbService saleUpdateDbService)
        {
            _saleUpdateDbService = saleUpdateDbService;
        }

        public async Task<bool> UpdateStateFromSql(XLUpdateSaleStateSettings settings)
        {
            await _saleUpdateDbService.UpdateESState(settings.ConnectionString, settings.DocumentId, settings.DocumentReferenceType, settings.EsSaleNumber, settings.EsSaleState, settings.WmsActionText, settings.WmsNumberText, settings.WmsStateText);

            // True is returned once the update has completed; an exception thrown by the update
            // propagates instead of producing false.
            return true;
        }
    }
}
