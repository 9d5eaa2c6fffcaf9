/*
 * Stops views in a hierarchy from taking focus, unless the view or one of its ancestors is a
 * focusable control type. ConfigureViewHierarchyFocusability walks the tree depth-first. For each
 * view it climbs the parent chain to look for an allowed type. GlobalFocusLayoutListener reruns
 * the walk on every global layout, so views added later are also handled. Focusability is only
 * ever switched off here and never switched back on.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.Views;
using Object = Java.Lang.Object;

namespace EasyStorage.Mobile.Android.Infrastructure.Components;

internal class GlobalFocusLayoutListener(ViewGroup root) : Object, ViewTreeObserver.IOnGlobalLayoutListener
{
    private readonly ViewGroup _root = root;

    public void OnGlobalLayout() 
    {
        GlobalFocusManager.ConfigureViewHierarchyFocusability(_root);
    }
}

public static class GlobalFocusManager
{
    /// <summary>
    /// Matching uses IsInstanceOfType, so subclasses and implementers also count. For example, a
    /// TextView inside an IFocusableControl keeps its focusability.
    /// </summary>
    private static readonly Type[] FocusableTypes = [ 
        typeof(IFocusableControl), 
        typeof(MvxSpinner), 
        typeof(CheckBox)
    ];

    private static void ConfigureViewFocusability(View? view)
    {
        if (view == null)
        {
            return;
        }

        // If the view or any parent is of the type `FocusableTypes`, allow it to hold focus
        foreach (var type in FocusableTypes)
        {
            if (ViewOrOneOfParentsImplements(view, type))
            {
                return;
            }
        }

        // Otherwise prevent the view from holding focus
        view.Focusable = false;
        view.FocusableInTouchMode = false;
    }

    private static bool ViewOrOneOfParentsImplements(View? view, Type type)
    {
        IJavaObject? current = view;

        // The climb steps through View.Parent while the node is a View, and otherwise through
        // IViewParent.Parent. It ends once a parent is null or the node is neither type.
        while (current != null)
        {
            if (type.IsInstanceOfType(current))
            {
                return true;
            }

            if (current is View currentView)
            {
                current = currentView.Parent;
            }
            else if (current is IViewParent viewParent)
            {
                current = viewParent.Parent;
            }
            else
            {
                current = null;
            }
        }

        return false;
    }

    /// <summary>
    /// The method recurses into every child of a ViewGroup, so a single call on the root covers the
    /// whole tree.
    /// </summary>
    public static void ConfigureViewHierarchyFocusability(View? view)
    {
        if (view == null)
        {
            return;
        }

        ConfigureViewFocusability(view);

        if (view is ViewGroup viewGroup)
        {
            for (var i = 0; i < viewGroup.ChildCount; i++)
            {
                var childView = viewGroup.GetChildAt(i);
                ConfigureViewHierarchyFocusability(childView);
            }
        }
    }
}
