/*
 * Contract flagging whether a view is shown inside a dialog fragment.
 */
namespace EasyStorage.Mobile.Android.Infrastructure.Fragments;

public interface ISupportDialogFragmentView
{
    bool IsVisibleInDialogFragment { get; set; }
}
