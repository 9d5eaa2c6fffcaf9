/*
 * Maps between SaleState and ExternalSaleState by member name, ignoring case, not by numeric
 * value. An undefined value, or a name missing from the other enum, throws.
 */
using EasyStorage.Common.Modules.Sale.Sale;
using System;

namespace EasyStorage.Integration.Common.Modules.Sale.Sale.Services
{
    public class ExternalSaleStateMapService
    {
        public ExternalSaleState Map(SaleState saleState)
        {
            return Enum.Parse<ExternalSaleState>(Enum.GetName(saleState.GetType(), saleState), ignoreCase: true);
        }

        public SaleState Map(ExternalSaleState saleState)
        {
            return Enum.Parse<SaleState>(Enum.GetName(saleState.GetType(), saleState), ignoreCase: true);
        }
    }
}
