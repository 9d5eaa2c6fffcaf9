/*
 * Applies control-screen presentation rules to lists of sale product stats. SetProductsStatsColors
 * changes each item's colours in place, and SortSaleProducts returns a new list ordered by
 * urgency. Both measure the controlled quantity against a target, which is the ordered quantity,
 * or the picked quantity when productsAreOnContainer is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EasyStorage.Mobile.Core.Infrastructure.Colors;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services;

public class SaleProductsPresentationService : ISaleProductsPresentationService

{
    private readonly IColorService _colorService;

    public SaleProductsPresentationService(IColorService colorService)
    {
        _colorService = colorService;
    }

    /// <summary>
    /// With a null lastScannedProductSaleId every description starts white; otherwise products of
    /// that sale are highlighted yellow.
    /// </summary>
    public void SetProductsStatsColors(List<SaleProductStatViewModel> saleProductsStats, bool productsAreOnContainer = false, Guid? lastScannedProductSaleId = null)
    {
        foreach (var product in saleProductsStats)
        {
            if (lastScannedProductSaleId is not null && lastScannedProductSaleId == product.SaleId)
            {
                product.FullProductDescriptionColor = System.Drawing.Color.Yellow;
            }
            else
            {
                product.FullProductDescriptionColor = System.Drawing.Color.White;
            }

            // Only the first matching branch runs. Here an uncontrolled product short across all
            // containers gets the less colour as a background, not as text. For example: ordered
            // 5, picked on all containers 3, controlled 0.
            if (product.QuantityControlled == 0 && product.QuantityPickedOnAllContainers < product.QuantityOrdered)
            {
                product.QuantityBackgroundColor = _colorService.GetColorByResourceId(_colorService.ControlQuantityTextColorLess);
            }
            else if (product.QuantityControlled == 0 && product.QuantityPicked == product.QuantityOrdered)
            {
                // Reached only when nothing is controlled yet and picked equals ordered. The less
                // colour then goes to the text instead.
                product.QuantityTextColor = _colorService.GetColorByResourceId(_colorService.ControlQuantityTextColorLess);
            }
            else if ((!productsAreOnContainer && product.QuantityControlled < product.QuantityOrdered) ||
                     (productsAreOnContainer && product.QuantityControlled < product.QuantityPicked)
                    )
            {
                // Under target: for example, 2 controlled of 5 turns yellow. Exactly on target
                // gets the correct colour and above target gets the greater colour.
                product.QuantityTextColor = _colorService.GetColorByResourceId(_colorService.ControlQuantityTextColorYellow);
            }
            else if ((!productsAreOnContainer && product.QuantityControlled == product.QuantityOrdered) ||
                     (productsAreOnContainer && product.QuantityControlled == product.QuantityPicked)
                    )
            {
                product.QuantityTextColor = _colorService.GetColorByResourceId(_colorService.ControlQuantityTextColorCorrect);
            }
            else if ((!productsAreOnContainer && product.QuantityControlled > product.QuantityOrdered) ||
                     (productsAreOnContainer && product.QuantityControlled > product.QuantityPicked)
                    )
            {
                product.QuantityTextColor = _colorService.GetColorByResourceId(_colorService.ControlQuantityTextColorGreater);
            }

            // Applied last, so products not from the sale always end with the danger colour on
            // both description and quantity. It overrides the yellow highlight and the quantity
            // colour set above.
            if (product.IsNotFromSale)
            {
                product.FullProductDescriptionColor = _colorService.GetColorByResourceId(_colorService.TextDanger);
                product.QuantityTextColor = _colorService.GetColorByResourceId(_colorService.TextDanger);
            }
        }
    }

    /// <summary>
    /// Returns a new list and leaves the input unchanged. OrderBy is stable, so products with equal
    /// rank keep their input order.
    /// </summary>
    public List<SaleProductStatViewModel> SortSaleProducts(
        List<SaleProductStatViewModel> saleProductsStats,
        Guid? lastScannedProductId,
        Guid? lastScannedProductSaleId,
        bool productsAreOnContainer = false)
    {
        return saleProductsStats
            .OrderBy(p =>
            {
                // A product that was ordered but not picked goes to the end; this check comes
                // before every other rule, including the last-scanned match.
                if (p.QuantityOrdered > 0 && p.QuantityPicked == 0)
                {
                    return int.MaxValue;
                }
                // A null id matches anything, so with both ids null every remaining product ranks
                // 1.
                if ((lastScannedProductId is null || p.ProductId == lastScannedProductId) &&
                    (lastScannedProductSaleId is null || p.SaleId == lastScannedProductSaleId))
                {
                    return 1;
                }
                // Ranks 2 to 5 cover products still under target, in this order: partly controlled
                // with full picking, partly controlled with incomplete picking, uncontrolled with
                // incomplete picking, then uncontrolled with full picking.
                if (p.QuantityControlled > 0 && p.QuantityPicked == p.QuantityOrdered && ((!productsAreOnContainer && p.QuantityControlled < p.QuantityOrdered) || (productsAreOnContainer && p.QuantityControlled < p.QuantityPicked)))
                {
                    return 2;
                }
                if (p.QuantityControlled > 0 && p.QuantityPicked != p.QuantityOrdered && ((!productsAreOnContainer && p.QuantityControlled < p.QuantityOrdered) || (productsAreOnContainer && p.QuantityControlled < p.QuantityPicked)))
                {
                    return 3;
                }
                if (p.QuantityControlled == 0 && p.QuantityPicked != p.QuantityOrdered && ((!productsAreOnContainer && p.QuantityControlled < p.QuantityOrdered) || (productsAreOnContainer && p.QuantityControlled < p.QuantityPicked)))
                {
                    return 4;
                }
                if (p.QuantityControlled == 0 && p.QuantityPicked == p.QuantityOrdered && ((!productsAreOnContainer && p.QuantityControlled < p.QuantityOrdered) || (productsAreOnContainer && p.QuantityControlled < p.QuantityPicked)))
                {
                    return 5;
                }
                if ((!productsAreOnContainer && p.QuantityControlled > p.QuantityOrdered) ||
                    (productsAreOnContainer && p.QuantityControlled > p.QuantityPicked))
                {
                    return 6;
                }

                // Products exactly on target rank 7. They come after over-controlled ones and just
                // before unpicked ones.
                return 7;
            })
            .ToList();
    }
}
