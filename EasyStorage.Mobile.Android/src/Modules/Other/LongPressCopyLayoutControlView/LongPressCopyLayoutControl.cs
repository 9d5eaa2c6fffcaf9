/*
 * A ConstraintLayout that arranges each non-Flow child it receives in a wrapping, start-aligned
 * flow and, on long press, offers to copy text from its contents. Each added child is registered
 * with an internal Flow helper, which Init creates and pins to the parent's start, end and bottom.
 * The long-press handler and the dialog and clipboard services are wired up in OnAttachedToWindow.
 * The text comes from the view named by the copyFromTextViewId attribute, or otherwise from every
 * nested text view joined with newlines.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Helper.Widget;
using AndroidX.ConstraintLayout.Widget;
using EasyStorage.Mobile.Core.Infrastructure.Clipboard;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using MvvmCross;
using AndroidView = Android.Views.View;
using ConstraintLayout = AndroidX.ConstraintLayout.Widget.ConstraintLayout;
using ConstraintSet = AndroidX.ConstraintLayout.Widget.ConstraintSet;

namespace EasyStorage.Mobile.Android.Modules.Other.LongPressCopyLayoutControlView;

public class LongPressCopyLayoutControl : ConstraintLayout
{
    /// <summary>
    /// Placeholders until OnAttachedToWindow resolves both from the MvvmCross IoC container; the
    /// long-click handler checks the dialog service for null.
    /// </summary>
    private IDialogService _dialogService = null!;
    private IClipboardService _clipboardService = null!;


    private AndroidX.ConstraintLayout.Helper.Widget.Flow _flow = null!;
    private int? _copyFromTextViewId;
    /// <summary>
    /// Ids of all non-Flow children in the order added; the full list is pushed to the Flow after
    /// each addition.
    /// </summary>
    readonly List<int> _referenceIds = new();

    /// <summary>
    /// This constructor skips attribute parsing, so the copied text always comes from the child
    /// text views.
    /// </summary>
    public LongPressCopyLayoutControl(Context context) : base(context)
    {
        Init(context);
    }

    public LongPressCopyLayoutControl(Context context, IAttributeSet? attrs) : base(context, attrs)
    {
        ParseAttributes(context, attrs);
        Init(context);
    }

    public LongPressCopyLayoutControl(Context context, IAttributeSet? attrs, int defStyleAttr) : base(context, attrs,
        defStyleAttr)
    {
        ParseAttributes(context, attrs);
        Init(context);
    }

    private void ParseAttributes(Context context, IAttributeSet? attrs)
    {
        if (attrs != null)
        {
            TypedArray a = context.ObtainStyledAttributes(attrs, Resource.Styleable.LongPressCopyLayoutControl);
            try
            {
                // -1 is the default when the attribute is absent and becomes null, which selects
                // the child-text fallback.
                var copyFromTextViewId = a.GetResourceId(Resource.Styleable.LongPressCopyLayoutControl_copyFromTextViewId, -1);
                _copyFromTextViewId = copyFromTextViewId == -1 ? null : copyFromTextViewId;
            }
            finally
            {
                // Recycled in finally so the TypedArray is released even if the lookup throws.
                a.Recycle();
            }
        }
    }
    
    public override void AddView(AndroidView? child, int index, ViewGroup.LayoutParams? @params)
    {
        if (child is not AndroidX.ConstraintLayout.Helper.Widget.Flow)
        {
            // Flow references children by id, so a child without one (-1) gets a generated id.
            if (child!.Id == -1)
                child.Id = AndroidView.GenerateViewId();
            _referenceIds.Add(child.Id);

            _flow.SetReferencedIds(_referenceIds.ToArray());
        }

        base.AddView(child, index, @params);
    }

    private void Init(Context context)
    {
     
        _flow = new AndroidX.ConstraintLayout.Helper.Widget.Flow(context)
        {
            Id = AndroidView.GenerateViewId(), LayoutParameters = new AndroidX.ConstraintLayout.Widget.ConstraintLayout.LayoutParams(-2, -2)
        };
        // WrapChain moves items that do not fit onto further rows; the packed style with bias 0
        // pushes each row to the start.
        _flow.SetWrapMode(Flow.WrapChain);
        _flow.SetHorizontalStyle(ConstraintLayout.LayoutParams.ChainPacked);
        _flow.SetHorizontalBias(0.0f);
        var t = new AndroidX.ConstraintLayout.Widget.ConstraintSet();
        t.Connect(_flow.Id, ConstraintSet.Start, ConstraintSet.ParentId, ConstraintSet.Start);
        t.Connect(_flow.Id, ConstraintSet.End, ConstraintSet.ParentId, ConstraintSet.End);
        t.Connect(_flow.Id, ConstraintSet.Bottom, ConstraintSet.ParentId, ConstraintSet.Bottom);

        // The Flow becomes a child before ApplyTo so its constraints can be applied; at this call
        // the Flow branch in AddView skips id registration.
        this.AddView(_flow);
        t.ApplyTo(this);
        LongClickable = true;
        Clickable = false;
    }


    private async void LongPressCopyLinearLayout_LongClick(object? sender, LongClickEventArgs e)
    {
        if (_dialogService != null)
        {
            string textToCopy = GetTextToCopy();
                 
             if (!string.IsNullOrEmpty(textToCopy) && Context != null)
             {
                 
                 using IDialogModel dialog = await _dialogService.CreateDialogWithTextPositiveNegative("LongPressCopyDialog",
                     textToCopy, Context.GetString(Resource.String.copy), _ =>
                     {
                         _clipboardService.CopyToClipboard(textToCopy);
                         return Task.CompletedTask;
                     }, Context.GetString(Resource.String.cancel),  _ => Task.CompletedTask);

                 // Show yields a task that yields another task; awaiting both waits until the
                 // dialog is finished before the using disposes it.
                 await await dialog.Show();
             }
             
        }
    }

    private string GetTextToCopy()
    {
        // If the named view exists, its text is used even when empty, which shows no dialog; only
        // a missing view falls back to the children.
        if (_copyFromTextViewId.HasValue)
        {
            var textView = FindViewById<TextView>(_copyFromTextViewId.Value);
            if (textView is not null)
                return textView.Text ?? string.Empty;
        }

        return GetTextFromChildTextViews(this);
    }

    /// <summary>
    /// Depth-first walk that appends each TextView's text plus a newline; for example, children "A"
    /// and a group holding "B" give "A\nB\n". Subclasses such as EditText and Button count as text
    /// views.
    /// </summary>
    private string GetTextFromChildTextViews(ViewGroup v)
    {
        string result = string.Empty;
        int childCount = v.ChildCount;

        for (int i = 0; i < childCount; i++)
        {
            AndroidView child = v.GetChildAt(i)!;

            if (child is TextView textView)
            {
                result += textView.Text + "\n";
            }
            else if (child is ViewGroup viewGroup && viewGroup.ChildCount > 0)
            {
                result += GetTextFromChildTextViews(viewGroup);
            }
        }

        return result;
    }

    protected override void OnAttachedToWindow()
    {
        base.OnAttachedToWindow();
        // Subscribed here and removed on detach, so repeated attach/detach cycles do not stack
        // handlers.
        this.LongClick += LongPressCopyLinearLayout_LongClick;
        _dialogService = Mvx.IoCProvider.Resolve<IDialogService>();
        _clipboardService = Mvx.IoCProvider.Resolve<IClipboardService>();
    }

    protected override void OnDetachedFromWindow()
    {
        base.OnDetachedFromWindow();
        this.LongClick -= LongPressCopyLinearLayout_LongClick;
    }
}
