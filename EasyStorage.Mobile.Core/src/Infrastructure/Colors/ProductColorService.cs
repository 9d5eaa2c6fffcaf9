/*
 * Builds formatted product text, adding a highlight colour only when the product needs special
 * handling. The colour is resolved once in the constructor through the colour service, so every
 * later call reuses that value.
 */
using System.Drawing;
using EasyStorage.Mobile.Core.Infrastructure.FormattedText;

namespace EasyStorage.Mobile.Core.Infrastructure.Colors
{
    public class ProductColorService : IProductColorService
    {
        private readonly ITextFormattedFactory _textFormattedFactory;
        
        public Color ProductSpecialHandlingColor { get; }
        
        public ProductColorService(
            IColorService colorService, ITextFormattedFactory textFormattedFactory)
        {
            _textFormattedFactory = textFormattedFactory;
            ProductSpecialHandlingColor = colorService.GetColorByResourceId(colorService.TextColorDistinctUiElement);
        }
        
        public ITextFormatted ColorProductText(string text, bool needsSpecialHandling)
        {
            var textFormatted = _textFormattedFactory.Create();

            // Items without special handling get the plain text with no colour, so only flagged
            // items stand out.
            if (!needsSpecialHandling)
            {
                return textFormatted.AddText(text);
            }
            
            return textFormatted.AddTextWithColor(text, ProductSpecialHandlingColor);
        }
    }
}
