/*
 * Hosts an AndroidX fragment inside an AndroidBaseDialog: the DialogFragment returns that dialog
 * from OnCreateDialog. The fragment is added as a child into a frame with a generated id, placed
 * in the dialog's content area. The dialog is dismissed whenever the host pauses.
 */
using AndroidX.Fragment.App;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace EasyStorage.Mobile.Android.Infrastructure.Dialogs.AndroidBaseDialogs;

public class AndroidBaseDialogFragment : DialogFragment
{
    private readonly AndroidBaseDialog _androidBaseDialogInstance;
    private readonly object _fragment;

    public AndroidBaseDialogFragment(AndroidBaseDialog androidBaseDialogInstance, object fragment)
    {
        _androidBaseDialogInstance = androidBaseDialogInstance;
        _fragment = fragment;
    }

    public override void OnPause()
    {
        // Dismisses before the base pause runs, closing the dialog whenever the host leaves the
        // foreground.
        Dismiss();
        base.OnPause();
    }

    public override Dialog OnCreateDialog(Bundle? savedInstanceState)
    {
        var frameLayout = new FrameLayout(_androidBaseDialogInstance.Context)
        {
            LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
            Id = View.GenerateViewId()
        };
        // Keeps the host frame at least 600 pixels tall.
        frameLayout.SetMinimumHeight(600);

        // Added without a scroll view; the generated id lets the child transaction target this
        // frame.
        _androidBaseDialogInstance.AddContentView(frameLayout, wrapInScrollView: false);

        // _fragment must be an AndroidX Fragment; any other type throws InvalidCastException here.
        var fragment = (Fragment)_fragment;

        if (fragment.Arguments == null)
        {
            // Gives the fragment an empty argument bundle when it has none.
            fragment.Arguments = new Bundle();
        }

        ChildFragmentManager.BeginTransaction()
            .Add(frameLayout.Id, fragment)
            .Commit();

        frameLayout.RequestLayout();

        return _androidBaseDialogInstance;
    }
}
