/*
 * Renders Liquid templates to HTML and can add a link to a Bootstrap stylesheet hosted under the
 * given app URL. Rendering goes through TemplateEngineService, and style injection is a plain
 * string edit of the result.
 */
using Fluid;

namespace EasyStorage.Common.Infrastructure.Templating;

public class LiquidHtmlRendererService
{
    private readonly string _appUrl;

    public LiquidHtmlRendererService(string appUrl)
    {
        _appUrl = appUrl;
    }

    public async Task<string> RenderWithBootstrapStyles(string template, object model)
    {
        var result = await TemplateEngineService.Render(template, model);
        return InjectStyles(result)!;
    }

    public async Task<string> RenderWithBootstrapStyles(IFluidTemplate parsedTemplate, object model)
    {
        var result = await TemplateEngineService.Render(parsedTemplate, model);
        return InjectStyles(result)!;
    }

    public Task<string> Render(string template, object model)
    {
        return TemplateEngineService.Render(template, model);
    }

    /// <summary>
    /// The link goes just before &lt;/head&gt; if present, otherwise into a new head block placed
    /// before &lt;body, and otherwise at the very start. Matching ignores case, so
    /// "&lt;html&gt;&lt;BODY&gt;" gets the head inserted before "&lt;BODY&gt;".
    /// </summary>
    private string InjectStyles(string result)
    {
        result ??= string.Empty;
        var link = $"<link rel=\"stylesheet\" href=\"{_appUrl}/Printing/Styles/bootstrap.min.css\" />";

        int headIndex = result.IndexOf("</head>", StringComparison.OrdinalIgnoreCase);
        if (headIndex >= 0)
        {
            return result.Insert(headIndex, link + "\n");
        }

        int bodyIndex = result.IndexOf("<body", StringComparison.OrdinalIgnoreCase);
        if (bodyIndex >= 0)
        {
            return result.Insert(bodyIndex, "<head>\n" + link + "\n</head>\n");
        }

        return link + "\n" + result;
    }
}

/// <summary>
/// Makes one renderer per app URL, so each renderer links styles from its own URL.
/// </summary>
public class LiquidHtmlRendererServiceFactory : ILiquidHtmlRendererServiceFactory
{
    public LiquidHtmlRendererService Create(string url)
    {
        return new LiquidHtmlRendererService(url);
    }
}
