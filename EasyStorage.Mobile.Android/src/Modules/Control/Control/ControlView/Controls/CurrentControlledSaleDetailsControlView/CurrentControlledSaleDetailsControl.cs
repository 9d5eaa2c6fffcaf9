/*
 * Wraps a bound layout that shows the details of the currently controlled sale. Its header model
 * is exposed as a bindable property that reads and writes straight through to the view model.
 */
using Android.Graphics;
using Android.Webkit;
using EasyStorage.Mobile.Android.Infrastructure.BaseControl;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Controls.CurrentControlledSaleDetailsControlView;
using static EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Controls.CurrentControlledSaleDetailsControlView.CurrentControlledSaleDetailsControlViewModel;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Controls.CurrentControlledSaleDetailsControlView
{
    public class CurrentControlledSaleDetailsControl : BaseBindableControl<CurrentControlledSaleDetailsControlViewModel>
    {
        public CurrentControlledSaleDetailsControl(global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) :
            base(context, attrs, Resource.Layout.control_currentcontrolledsaledetails_control)
        {
        }

        /// <summary>
        /// The WebView is given a transparent background so the control's own background shows
        /// behind the rendered content. If the view is not found, the null-conditional call does
        /// nothing.
        /// </summary>
        protected override void FindAndConfigureControls()
        {
            //Get WebView from control view
            var saleWebView = FindViewById<WebView>(Resource.Id.wvSaleDetailsView);

            //Set background color for WebView to transparent
            saleWebView?.SetBackgroundColor(Color.Transparent);
        }

        protected override List<TwoWayBindingPropertyChangedConfigurationModel> ConfigureExternalPropertyChangedBindings()
        {
            return
            [
                new(nameof(HeaderModel), () => HeaderModelChanged)
            ];
        }

        public event EventHandler HeaderModelChanged;
        public CurrentControlledSaleDetailsControlHeaderModel HeaderModel
        {
            get => ViewModel.HeaderModel;
            set => ViewModel.HeaderModel = value;
        }
    }
}
