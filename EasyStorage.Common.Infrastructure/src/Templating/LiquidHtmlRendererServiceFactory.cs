/*
 * Builds a new LiquidHtmlRendererService for the given URL on every call.
 */
namespace EasyStorage.Common.Infrastructure.Templating;

public class LiquidHtmlRendererServiceFactory : ILiquidHtmlRendererServiceFactory
{
    public LiquidHtmlRendererService Create(string url)
    {
        return new LiquidHtmlRendererService(url);
    }
}
