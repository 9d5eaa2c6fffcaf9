/*
 * Renders Liquid templates through TemplateEngineService, from template text or from an already
 * parsed Fluid template. The two styled overloads render first and then pass the HTML to
 * InjectStyles. InjectStyles links a Bootstrap stylesheet under the app URL given at construction.
 * Render returns the engine output unchanged.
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

        return InjectStyles(result);
    }

    public async Task<string> RenderWithBootstrapStyles(IFluidTemplate parsedTemplate, object model)
    {
        var result = await TemplateEngineService.Render(parsedTemplate, model);

        return InjectStyles(result);
    }

    public Task<string> Render(string template, object model)
    {
        return TemplateEngineService.Render(template, model);
    }

    private string InjectStyles(string result)
    {
        result ??= string.Empty;
        var styleTag = $"<link rel=\"stylesheet\" href=\"{_appUrl}/Printing/Styles/bootstrap.min.css\" />";

        // Inserting at the closing tag puts the link last in an existing head, so "<head></head>"
        // becomes "<head><link …/>\n</head>".
        var headCloseIndex = result.IndexOf("</head>", StringComparison.OrdinalIgnoreCase);
        if (headCloseIndex >= 0)
        {
            return result.Insert(headCloseIndex, styleTag + "\n");
        }

        var bodyOpenIndex = result.IndexOf("<body", StringComparison.OrdinalIgnoreCase);
        if (bodyOpenIndex >= 0)
        {
            return result.Insert(bodyOpenIndex, $"<head>\n{styleTag}\n</head>\n");
        }

        return styleTag + "\n" + result;
    }
}
