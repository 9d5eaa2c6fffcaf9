/*
 * Copies a string to the Android system clipboard as plain text, using the foreground activity
 * that MvvmCross reports to reach the clipboard system service.
 */
using Android.Content;
using EasyStorage.Mobile.Core.Infrastructure.Clipboard;
using MvvmCross;
using MvvmCross.Platforms.Android;

namespace EasyStorage.Mobile.Android.Infrastructure.Clipboard;

public class ClipboardService : IClipboardService
{
    public void CopyToClipboard(string text)
    {
        var androidCurrentTopActivity = Mvx.IoCProvider!.Resolve<IMvxAndroidCurrentTopActivity>();
        var currentTopActivity = androidCurrentTopActivity.Activity;
        
        // With no activity in the foreground there is no context to reach the service, so the copy
        // is silently skipped.
        if (currentTopActivity is not null)
        {
            var clipboardManager = (ClipboardManager)currentTopActivity.GetSystemService(Context.ClipboardService)!;
            var clip = ClipData.NewPlainText("text", text);
            clipboardManager.PrimaryClip = clip;
        }
    }
}
