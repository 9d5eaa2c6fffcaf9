/*
 * Holds the product details shown on the details screen. ProductsProductDetailsMainViewModel fills
 * it from the GetProductDetailsRequest response. ProductsProductDetailsInfoViewModel reads the
 * dimensions, weight and unit symbols to build its size and weight texts.
 */
using System;
using EasyStorage.Mobile.Core.Infrastructure.FormattedText;

namespace EasyStorage.Mobile.Core.Modules.Stock.Products.ProductsView.ViewModels;

public class ProductDetailsToDisplayProductModel
{
    public Guid Id { get; set; }
    public decimal Width { get; set; }
    public decimal Height { get; set; }
    public decimal Depth { get; set; }
    public decimal Weight { get; set; }
    public string? SizeMeasurementUnitSymbol { get; set; }
    public string? WeightMeasurementUnitSymbol { get; set; }
    /// <summary>
    /// DisplayNameTextFormatted and CommentTextFromatted come from
    /// ProductColorService.ColorProductText, which is given the response's NeedsSpecialHandling
    /// flag.
    /// </summary>
    public ITextFormatted? DisplayNameTextFormatted { get; set; }
    public string? Name { get; set; }
    public string? Barcode { get; set; }
    public string? Brand { get; set; }
    public string? OwnerName { get; set; }
    public string? GroupName { get; set; }
    public string? ImagePrimaryMediumUrl { get; set; }
    public ITextFormatted? CommentTextFromatted { get; set; }
}
