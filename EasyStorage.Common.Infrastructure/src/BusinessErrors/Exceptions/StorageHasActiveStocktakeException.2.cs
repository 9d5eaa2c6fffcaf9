/*
 * Business error that can identify the storage under an active stocktake by its container and
 * location barcodes. The two-string constructor sets both, the parameterless one leaves both null,
 * and CreateResource passes them to the description resource in the same order, container first.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class StorageHasActiveStocktakeException : BusinessException
    {
        public override string ErrorCode => "storage_has_active_stocktake";

        public string ContainerBarcode { get; set; }

        public string LocationBarcode { get; set; }

        public StorageHasActiveStocktakeException()
        {
        }

        public StorageHasActiveStocktakeException(string containerBarcode, string locationBarcode)
        {
            ContainerBarcode = containerBarcode;
            LocationBarcode = locationBarcode;
        }

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetStorageHasActiveStocktake(ContainerBarcode, LocationBarcode);
        }
    }
}
