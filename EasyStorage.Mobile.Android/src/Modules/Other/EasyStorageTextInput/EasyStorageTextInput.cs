/*
 * A Material text input field that sets the small filled text-field background in each of its four
 * constructors. This includes the JNI handle constructor used when the runtime wraps an existing
 * Java object, so every instance gets the same look however it is created.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Google.Android.Material.TextField;
using JetBrains.Annotations;
using EasyStorage.Mobile.Android.Infrastructure.Components;

namespace EasyStorage.Mobile.Android.Modules.Other.EasyStorageTextInput;

public class EasyStorageTextInput: TextInputEditText, ICustomFocusHighlight, IFocusableControl
{
    protected EasyStorageTextInput(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
    {
        Init();
    }

    public EasyStorageTextInput([NotNull] Context context) : base(context)
    {
        Init();
    }

    public EasyStorageTextInput([NotNull] Context context, IAttributeSet attrs) : base(context, attrs)
    {
        Init();
    }

    public EasyStorageTextInput([NotNull] Context context, IAttributeSet attrs, int defStyleAttr) : base(context,
        attrs, defStyleAttr)
    {
        Init();
    }

    /// <summary>
    /// Runs after the base constructor has applied XML attributes and styles, so this resource
    /// replaces any background those set.
    /// </summary>
    private void Init()
    {
        this.SetBackgroundResource(Resource.Drawable.textfield_small_filled);
    }
}
