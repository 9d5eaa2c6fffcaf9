// Part of the example that plays Android's part for the mobile app: the console in place of Android's
// toasts, string resources, text spans and fragment back stack.
using System.Drawing;
using EasyStorage.Mobile.Core.Infrastructure.FormattedText;
using EasyStorage.Mobile.Core.Infrastructure.History;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Infrastructure.Navigation;
using EasyStorage.Mobile.Core.Infrastructure.Notification;
using EasyStorage.Mobile.Core.Infrastructure.Views;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using MvvmCross.Navigation;

namespace EasyStorage.Examples.MobileHost;

public sealed class ConsoleDevice(TextWriter output, MvxNavigationService navigation)
    : INotificationService, ILocalizationService, ITextFormattedFactory, IViewService, IFragmentStateService, IViewHistoryService
{
    public void Notify(string text) => output.WriteLine($"! {text}");

    public void NotifyLong(string text) => output.WriteLine($"! {text}");

    public void NotifyError(string title, string message) => output.WriteLine($"! {title}: {message}");

    /// <summary>The console has no string resources: a key stands for its text.</summary>
    public string GetString(string key) => key;

    public string GetString(int resourceId) => resourceId.ToString();

    public ITextFormatted Create() => new PlainText();

    /// <summary>The screens on the back stack: those shown over the main view, whose activity holds them.</summary>
    private List<MvvmCross.ViewModels.IMvxViewModel> BackStack => navigation.ShownViewModels.Where(v => v is not MainViewModel).ToList();

    public bool IsLastViewVisible() => BackStack.Count == 0;

    public bool IsStateSaved() => false;

    public async Task ClearHistory()
    {
        foreach (var screen in BackStack) await navigation.Close(screen);
    }

    public Task ProcessQueuedActions() => Task.CompletedTask;

    /// <summary>A formatted text as plain text: its parts, without images and colours.</summary>
    private sealed class PlainText : ITextFormatted
    {
        private string _text = "";

        public bool IsEmpty => _text.Length == 0;

        public ITextFormatted AddImage(string name, bool scaleToLineHeight = true) => this;

        public ITextFormatted AddText(string text, bool isBold = false) => Add(text);

        public ITextFormatted AddTextWithColor(string text, Color color) => Add(text);

        public ITextFormatted AddTextWithColor(string text, Color foregroundColor, Color backgroundColor) => Add(text);

        public override string ToString() => _text;

        private PlainText Add(string text)
        {
            _text += text;
            return this;
        }
    }
}
