/*
 * Builds a one-line product label from the parts the caller lists, in the caller's order, joined
 * by " | ". The constructor puts every part value into a map keyed by ProductDisplayPartNames, and
 * FormatDisplayName keeps only listed keys that have non-blank values. The class also provides two
 * default part lists and a code-and-name shortcut.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace EasyStorage.Common.Modules.Stock.Product;

public class ProductDisplay
{
    public string DisplayName { get; }

    private const string Separator = " | ";

    public ProductDisplay(string ownerReference, string name, string barcode, string code, string reference,
        int productMeasurementUnit, List<string> displayParts)
    {
        // The unit name is localized even when MeasurementUnit is not listed, so an unknown unit
        // id throws here. A missing resource still yields "[]", which counts as non-blank and is
        // shown when listed.
        DisplayName = FormatDisplayName(new Dictionary<string, string>
        {
            {ProductDisplayPartNames.OwnerReference, ownerReference},
            {ProductDisplayPartNames.ProductName, name},
            {ProductDisplayPartNames.Barcode, barcode},
            {ProductDisplayPartNames.Code, code},
            {ProductDisplayPartNames.Reference, reference},
            {
                ProductDisplayPartNames.MeasurementUnit,
                $"[{MeasurementUnit.MeasurementUnit.Localize(productMeasurementUnit)}]"
            }
        }, displayParts);
    }

    /// <summary>
    /// This list is immutable, so callers must copy it, for example with ToList(), before passing
    /// it to the constructor.
    /// </summary>
    public static readonly ImmutableList<string> DefaultDisplayParts =
        ImmutableList.Create(ProductDisplayPartNames.Barcode, ProductDisplayPartNames.ProductName,
            ProductDisplayPartNames.MeasurementUnit);

    public static readonly ImmutableList<string> DefaultWebDisplayParts =
        ImmutableList.Create(ProductDisplayPartNames.Code, ProductDisplayPartNames.Barcode,
            ProductDisplayPartNames.ProductName, ProductDisplayPartNames.MeasurementUnit);

    public static ProductDisplay GetProductDisplay(string code, string name,
        int productMeasurementUnit)
    {
        return new ProductDisplay(null, name, null, code, null,
            productMeasurementUnit,
            new List<string>
            {
                ProductDisplayPartNames.Code,
                ProductDisplayPartNames.ProductName
            }
        );
    }

    private string FormatDisplayName(Dictionary<string, string> availableParts, List<string> displayParts)
    {
        var finalParts = new List<string>();
        foreach (var part in displayParts)
        {
            // Unknown keys and null or whitespace values are skipped, and a key listed twice is
            // shown twice. For example, parts [Code, Name] with a blank code and the name Bolt
            // give just "Bolt".
            if (availableParts.ContainsKey(part) && !string.IsNullOrWhiteSpace(availableParts[part]))
            {
                finalParts.Add(availableParts[part]);
            }
        }

        return string.Join(Separator, finalParts);
    }
}
