/*
 * Binding that renders an HTML string in a WebView.
 */
using Android.Webkit;
using MvvmCross.Platforms.Android.Binding.Target;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System;

namespace EasyStorage.Mobile.Android.Infrastructure.TargetBindings
{
    public class WebViewHtmlWithBaseUrlBinding : MvxAndroidTargetBinding
    {
        private readonly object _target;
        public override Type TargetValueType => typeof(string);
        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.TwoWay;

        public WebViewHtmlWithBaseUrlBinding(object target) : base(target)
        {
            _target = target;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (_target is WebView webView)
            {
                if (value is string text)
                {
                    // The markup is loaded as UTF-8 HTML with no base URL and no history URL. A
                    // non-string or null value leaves the current page as it is.
                    webView.LoadDataWithBaseURL(null, text, "text/html; charset=utf-8", "UTF-8", null);
                }
            }
        }
    }
}
