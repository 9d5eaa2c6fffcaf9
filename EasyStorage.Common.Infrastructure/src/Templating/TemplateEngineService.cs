/*
 * Parses and renders Liquid templates with Fluid, building a new parser and context on every call
 * so no state is shared between renders. Templates may use functions. Member access is open to all
 * members of the model, with names matched regardless of case.
 */
using Fluid;

namespace EasyStorage.Common.Infrastructure.Templating;

public static class TemplateEngineService
{
    private static FluidParser CreateParser()
    {
        return new FluidParser(new FluidParserOptions
        {
            AllowFunctions = true
        });
    }

    private static TemplateContext CreateContext(object model)
    {
        return new TemplateContext(
            model,
            new TemplateOptions
            {
                MemberAccessStrategy = new UnsafeMemberAccessStrategy { IgnoreCasing = true }
            },
            true);
    }

    /// <summary>
    /// Returns false with the parser's message instead of throwing.
    /// </summary>
    public static bool TryParse(string template, out IFluidTemplate fluidTemplate, out string error)
    {
        var parser = CreateParser();

        return parser.TryParse(template, out fluidTemplate, out error);
    }

    public static async Task<string> Render(IFluidTemplate fluidTemplate, object model)
    {
        var context = CreateContext(model);

        var result = await fluidTemplate.RenderAsync(context);

        return result;
    }

    //For cases where template is priced not so frequently that that it makes sense to cache it
    public static async Task<string> Render(string template, object model)
    {
        // Blank or whitespace-only templates return null without being parsed.
        if (string.IsNullOrWhiteSpace(template)) return null;

        if (!TryParse(template, out var fluidTemplate, out var error))
        {
            // A parse failure becomes a general Exception carrying the parser's error text.
            throw new Exception("Template parsing error. " + error);
        }

        return await Render(fluidTemplate, model);
    }

    /// <summary>
    /// Only checks that the template parses. Nothing is rendered.
    /// </summary>
    public static bool Validate(string template, object model)
    {
        var parser = CreateParser();

        bool x = parser.TryParse(template, out var fluidTemplate, out string error);
        return x;
    }
}
