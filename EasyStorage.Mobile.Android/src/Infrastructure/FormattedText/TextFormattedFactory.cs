/*
 * Creates a new TextFormatted for each call, all sharing one ResourceService, because each
 * TextFormatted gathers its own elements and cannot be reused for separate texts.
 */
using EasyStorage.Mobile.Android.Infrastructure.Resources;
using EasyStorage.Mobile.Core.Infrastructure.FormattedText;

namespace EasyStorage.Mobile.Android.Infrastructure.FormattedText;

public class TextFormattedFactory : ITextFormattedFactory
{
    private readonly ResourceService _resourceService;
    
    public TextFormattedFactory(ResourceService resourceService)
    {
        _resourceService = resourceService;
    }

    public ITextFormatted Create()
    {
        return new TextFormatted(_resourceService);
    }
}
