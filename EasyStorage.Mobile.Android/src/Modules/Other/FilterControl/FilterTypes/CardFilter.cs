/*
 * Builds a titled card section of a filter panel: a header row with a label and, for top-level
 * cards, a switch, above a card whose vertical content area hosts nested filters. RenderView
 * creates the card and binds its visibility. It then asks each child filter to render into the
 * content area, passing itself as the parent so children know they are nested. One optional
 * enabled expression drives both the switch's checked state and the content area's visibility, so
 * the switch and the nested filters follow the same view-model property. Dispose only forwards to
 * the child filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.ValueConverters;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Colors;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using Typeface = Android.Graphics.Typeface;
using CardView = AndroidX.CardView.Widget.CardView;

namespace EasyStorage.Mobile.Android.Modules.Other.FilterControl.FilterTypes;

public class CardFilter<TVm> : IFilter<TVm>
    where TVm: BaseViewModel
{
    private readonly IColorService _colorService;
    public string HeaderText { get; set; }
    /// <summary>
    /// Converted through BoolToVisibilityConverter to show or hide the whole section, header and
    /// card together.
    /// </summary>
    public Expression<Func<TVm,object>> BindToVisibilityProperty { get; set; }
    /// <summary>
    /// Bound to the switch's Checked for top-level cards and to the content area's visibility for
    /// every card; when null, the content area is always shown.
    /// </summary>
    public Expression<Func<TVm,object>> BindToEnabledProperty { get; set; }

    /// <summary>
    /// Rendered in list order into this card's content area; a child CardFilter receives this card
    /// as its parent.
    /// </summary>
    public List<IFilter<TVm>> FilterItems { get; set; }
    
    public CardFilter(IColorService colorService)
    {
        _colorService = colorService;
    }
    
    
    public void RenderView(FragmentBase<TVm> fragment, MvxFluentBindingDescriptionSet<IMvxFragmentView<TVm>, TVm> bindingSet, ViewGroup filterContainerView, IFilter<TVm> parent = null)
    {
        // cardView here is the outer wrapper (header plus card), so the visibility binding below
        // hides the header too.
        var cardView = CreateCard(fragment, bindingSet, HeaderText, out var cardContent ,parent);
        if (BindToVisibilityProperty != null)
        {
             bindingSet.Bind(cardView).For(v => v.Visibility).To(BindToVisibilityProperty).WithConversion(new BoolToVisibilityConverter(), null);
        }
        // Skips both a null list and an empty one.
        if (FilterItems?.Any() == true)
        {
            
            foreach (IFilter<TVm> filter in FilterItems)
            {
                filter.RenderView(fragment, bindingSet,cardContent,this);
            }
           
        }
        
        
        // Added after the children, so the section is attached with its contents already in place.
        filterContainerView.AddView(cardView);
    }


    private LinearLayout CreateCard(FragmentBase<TVm> fragment , MvxFluentBindingDescriptionSet<IMvxFragmentView<TVm>, TVm> bindingSet,string headerText,out LinearLayout cardContent, IFilter<TVm> filterParent = null)
    {
        Context context = fragment.Context;
        // Any non-null parent marks a nested card: no switch, a 15 dp left indent and a regular
        // rather than bold header.
        bool isChildFilter = filterParent != null;

        LinearLayout wrapperLayout = new LinearLayout(context)
        {
            LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent),
            Orientation = Orientation.Vertical
        };

        wrapperLayout.SetPadding(5.DpToPx(), 5.DpToPx(), 5.DpToPx(), 5.DpToPx());
        
        

        TextView headerTextView = new TextView(context)
        {
            LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent)
            {
                Gravity = GravityFlags.CenterVertical,
                Weight = 1
            },
            Text = headerText,
            Typeface = Typeface.DefaultBold
        };

        LinearLayout headerLayout = new LinearLayout(context)
        {
            LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)
            {
                Gravity = GravityFlags.CenterVertical,
            },
            Orientation = Orientation.Horizontal
        };

        headerLayout.AddView(headerTextView);
        
        if (!isChildFilter)
        {
            // The switch is built on a themed context so the EasyStorageSwitch style applies to
            // it.
            var switchContextThemeWrapper = new ContextThemeWrapper(context, Resource.Style.EasyStorageSwitch);
            var switchCompat = new SwitchCompat(switchContextThemeWrapper)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent)
                {
                    Gravity = GravityFlags.Right,
                }
            };

            // Starts unchecked; with a binding, the view-model value replaces this once the
            // binding set is applied.
            switchCompat.Checked = false;
        
            var switchView = switchCompat;

            if (BindToEnabledProperty != null)
            {
                bindingSet.Bind(switchView).For(v => v.Checked).To(BindToEnabledProperty);
            }
        
            headerLayout.AddView(switchView);
        }


        // Kept in a variable so the left margin can still be changed for child cards further down.
        var cardViewLayoutParams = new LinearLayout.LayoutParams(
            LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);

        var cardView = new CardView(context)
        {
            LayoutParameters = cardViewLayoutParams,
        };

        cardView.SetBackgroundColor(_colorService.GetColorByResourceId(_colorService.CardBackgroundColor).ToAndroidColor());

        cardView.SetForegroundGravity(GravityFlags.Center);
            
       
        
        // Returned through the out parameter because the method returns the wrapper; this is the
        // container that child filters render into.
        cardContent = new LinearLayout(context)
        {
            LayoutParameters = new ViewGroup.LayoutParams(
                LinearLayout.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
            Orientation = Orientation.Vertical,
        };

        if (BindToEnabledProperty != null)
        {
            bindingSet.Bind(cardContent).For(v => v.Visibility).To(BindToEnabledProperty).WithConversion(new BoolToVisibilityConverter(), null);
        }
        
        

        if (isChildFilter)
        {
            // Changes the LayoutParams object the card already holds, so the indent takes effect
            // without reassigning it.
            cardViewLayoutParams.LeftMargin = 15.DpToPx();
            headerTextView.Typeface = Typeface.Default;
        }


        cardView.AddView(cardContent);

        wrapperLayout.AddView(headerLayout);
        wrapperLayout.AddView(cardView);
        
        return wrapperLayout;
    }

    public void Dispose()
    {

        // Only nested filters are disposed; the views built here are not kept in fields.
        FilterItems?.ForEach(f => f.DisposeIfNotNull());

    }
}
