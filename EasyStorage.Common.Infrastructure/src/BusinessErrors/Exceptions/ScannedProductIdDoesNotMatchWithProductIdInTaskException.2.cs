/*
 * Product-side twin of the container scan mismatch error: no properties, a constant ErrorCode, and
 * a description fetched without arguments, so neither the expected nor the scanned product id is
 * reported.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class ScannedProductIdDoesNotMatchWithProductIdInTaskException : BusinessException
    {
        public override string ErrorCode => "scanned_product_id_does_not_match_with_product_id_in_task";

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetScannedProductIdDoesNotMatchWithProductIdInTask();
        }

        public ScannedProductIdDoesNotMatchWithProductIdInTaskException()
        {
        }
    }
}
