/*
 * Parses and renders Fluid (Liquid) templates. Every call builds a fresh parser or context, so
 * nothing is shared between calls. The string overload of Render parses and then renders through
 * the IFluidTemplate overload.
 */
using Fluid;

namespace EasyStorage.Common.Infrastructure.Templating;

public static class TemplateEngineService
{
    /// <summary>
    /// AllowFunctions lets templates use Fluid's function syntax.
    /// </summary>
    private static FluidParser CreateParser() =>
        new(new FluidParserOptions { AllowFunctions = true });

    /// <summary>
    /// UnsafeMemberAccessStrategy lets templates read public members of any model type, and
    /// IgnoreCasing makes {{ name }} match a Name property.
    /// </summary>
    private static TemplateContext CreateContext(object model) =>
        new(model, new TemplateOptions { MemberAccessStrategy = new UnsafeMemberAccessStrategy { IgnoreCasing = true } },
            true);

    public static bool TryParse(string template, out IFluidTemplate fluidTemplate, out string error)
    {
        return CreateParser().TryParse(template, out fluidTemplate, out error);
    }

    public static async Task<string> Render(IFluidTemplate fluidTemplate, object model)
    {
        return await fluidTemplate.RenderAsync(CreateContext(model));
    }

    public static async Task<string> Render(string template, object model)
    {
        // A blank or whitespace-only template returns null, not an empty string.
        if (string.IsNullOrWhiteSpace(template))
            return null;

        // A parse failure throws, with the parser's message appended to the exception text.
        if (!TryParse(template, out var parsedTemplate, out var parseError))
            throw new Exception("Template parsing error. " + parseError);

        return await Render(parsedTemplate, model);
    }

    /// <summary>
    /// Checks only that the template parses; no rendering is done.
    /// </summary>
    public static bool Validate(string template, object model)
    {
        return CreateParser().TryParse(template, out var fluidTemplate, out var error);
    }
}
