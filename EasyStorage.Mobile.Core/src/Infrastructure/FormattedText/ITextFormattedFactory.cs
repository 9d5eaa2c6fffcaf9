/*
 * Declares a factory that returns an ITextFormatted builder to start a fluent chain.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.FormattedText;

public interface ITextFormattedFactory
{
    ITextFormatted Create();
}
