/*
 * Makes a renderer for the Liquid template found at a URL.
 */
namespace EasyStorage.Common.Infrastructure.Templating;

public interface ILiquidHtmlRendererServiceFactory
{
    LiquidHtmlRendererService Create(string url);
}
