/*
 * Vertical LinearLayout built from a list of factories, each called once in list order, with its
 * result stacked below the previous one.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace EasyStorage.Mobile.Android.Modules.Shared.Controls;

public class StackedViewContainerControl : LinearLayout
{
    public StackedViewContainerControl(Context context, List<Func<object>> controls) : base(context)
    {
        Orientation = Orientation.Vertical;

        foreach (var control in controls)
        {
            // Results that are null or not a View are skipped.
            var controlView = control() as View;

            if (controlView != null)
            {
                AddView(controlView);
            }
        }
    }
}
