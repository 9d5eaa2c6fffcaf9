/*
 * Detects text wrapped in "*" markers, which is treated as a scanned code, and strips those
 * markers.
 */
using System;

namespace EasyStorage.Mobile.Core.Infrastructure.Extensions
{
    public static class TextExtensions
    {
        private const string BarCodeMarker = "*";
        public static bool IsScannedCode(this string text)
        {
            if(text == null)
            {
                return false;
            }
            
            // A single "*" starts and ends with the marker, so it also counts as a scanned code.
            return text.StartsWith(BarCodeMarker) && text.EndsWith(BarCodeMarker);
        }
        
        public static string GetScannedCodeIfContainsMarkers(this string text)
        {
            if(text.IsScannedCode())
            {
                // Replace removes every "*", including inner ones: "*AB*" becomes "AB" and "*A*B*"
                // becomes "AB".
                return text?.Replace(BarCodeMarker, string.Empty);
            }

            // Null text gives an empty string because IsScannedCode returns false for null.
            return text ?? string.Empty;
        }
    }
}
