/*
 * Maps each sale state to a display color. The color service first supplies a resource id for the
 * state, then resolves that id to a Color. Any state value not matched by a case falls back to
 * white.
 */
using System.Drawing;
using EasyStorage.Common.Modules.Sale;
using EasyStorage.Mobile.Core.Infrastructure.Colors;

namespace EasyStorage.Mobile.Core.Infrastructure.Sale
{
    public class SaleStateColorService : ISaleStateColorService
    {
        private readonly IColorService _colorService;

        public SaleStateColorService(IColorService colorService)
        {
            _colorService = colorService;
        }

        /// <summary>
        /// Each case makes two calls: the property names the color resource for that state, and
        /// GetColorByResourceId turns it into a Color. For example, Picked reads
        /// SaleStatePickedColor and resolves it.
        /// </summary>
        public Color GetSaleStateColor(Common.Modules.Sale.Sale.SaleState saleStateId)
        {
            switch (saleStateId)
            {
                case Common.Modules.Sale.Sale.SaleState.New:
                    return _colorService.GetColorByResourceId(_colorService.SaleStateNewColor);
                case Common.Modules.Sale.Sale.SaleState.PartiallyAllocated:
                    return _colorService.GetColorByResourceId(_colorService.SaleStatePartiallyAllocatedColor);
                case Common.Modules.Sale.Sale.SaleState.Allocated:
                    return _colorService.GetColorByResourceId(_colorService.SaleStateAllocatedColor);
                case Common.Modules.Sale.Sale.SaleState.PartiallyPicked:
                    return _colorService.GetColorByResourceId(_colorService.SaleStatePartiallyPickedColor);
                case Common.Modules.Sale.Sale.SaleState.Picked:
                    return _colorService.GetColorByResourceId(_colorService.SaleStatePickedColor);
                case Common.Modules.Sale.Sale.SaleState.Verified:
                    return _colorService.GetColorByResourceId(_colorService.SaleStateVerifiedColor);
                case Common.Modules.Sale.Sale.SaleState.VerifiedDifferentQuantity:
                    return _colorService.GetColorByResourceId(_colorService.SaleStateVerifiedDifferentQuantityColor);
                case Common.Modules.Sale.Sale.SaleState.PartiallyDispatched:
                    return _colorService.GetColorByResourceId(_colorService.SaleStatePartiallyDispatchedColor);
                case Common.Modules.Sale.Sale.SaleState.Dispatched:
                    return _colorService.GetColorByResourceId(_colorService.SaleStateDispatchedColor);
                case Common.Modules.Sale.Sale.SaleState.Cancelled:
                    return _colorService.GetColorByResourceId(_colorService.SaleStateCancelledColor);
                default:
                    // Fallback for any value without a case, including an integer cast to
                    // SaleState that is outside the named states.
                    return Color.White;
            }
        }
    }
}
