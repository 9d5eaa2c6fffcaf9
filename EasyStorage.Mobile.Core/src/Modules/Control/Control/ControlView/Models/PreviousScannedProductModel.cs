/*
 * Records one past scan for display, with product text, sale number, outcome flag, message and
 * message colour.
 */
using System;
using System.Drawing;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;

public class PreviousScannedProductModel
{
    public PreviousScannedProductModel(string productDisplayName, int amount, DateTime scanTime)
    {
        ProductDisplayName = productDisplayName;
        Amount = amount;
        // Formatted once at construction into a year-month-day string with a 24-hour clock; the
        // DateTime itself is not kept.
        ScanTime = $"{scanTime:yyyy-MM-dd HH:mm:ss}";
    }

    public string ProductDisplayName { get; }
    public int Amount { get; }
    public string ProductInfo => $"{Amount} x {ProductDisplayName}";

    public bool Success { get; set; }
    public string SaleNumber { get; set; }
    public string SaleInfo => SaleNumber;

    public string Message { get; set; }
    public Color MessageColor { get; set; }

    public string ScanTime { get; }
}
