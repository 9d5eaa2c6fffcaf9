/*
 * Shows the location being controlled for the current sale and how many times it has been
 * controlled, and recolours itself by that count. Three properties pass through to the view model
 * and are listed for external change binding. A watcher on the view model's QuantityControlled
 * sets the background and label colours each time it changes.
 */
using AndroidX.Core.Content;
using EasyStorage.Mobile.Android.Infrastructure.BaseControl;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Controls.CurrentControlledSaleLocationControlView;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Controls.CurrentControlledSaleLocationControlView
{
    public class CurrentControlledSaleLocationControl : BaseBindableControl<CurrentControlledSaleLocationControlViewModel>
    {
        public CurrentControlledSaleLocationControl(global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) :
            base(context, attrs, Resource.Layout.control_currentcontrolledsale_locations_control)
        {
        }

        protected override List<TwoWayBindingPropertyChangedConfigurationModel> ConfigureExternalPropertyChangedBindings()
        {
            // Each entry pairs a property name with a lambda that reads the matching event when
            // invoked; ShouldShowLocationBarcode is listed even though it has only a getter.
            return
            [
                new(nameof(QuantityControlled), () => QuantityControlledChanged),
                new(nameof(ControlLocationBarcode), () => ControlLocationBarcodeChanged),
                new(nameof(ShouldShowLocationBarcode), () => ShouldShowLocationBarcodeChanged)
            ];
        }

        protected override void SetupPropertyWatchers()
        {
            WatchQuantityControlledChange();
        }

        private void WatchQuantityControlledChange()
        {
            ViewModel.WatchProperty(nameof(ViewModel.QuantityControlled), () =>
            {
                // Any count above 1 uses the error colour, while 0 or 1 uses the success colour.
                // For example, a QuantityControlled of 2 turns the background to easyStorageError.
                var controlledColorId = ViewModel.QuantityControlled > 1 ? Resource.Color.easyStorageError : Resource.Color.easyStorageSuccess;
                // ContextCompat resolves the resource id to a packed ARGB int, which is then
                // wrapped in a Color.
                var controlledColor = ContextCompat.GetColor(Context, controlledColorId);
                SetBackgroundColor(new global::Android.Graphics.Color(controlledColor));

                var controlLabel = FindViewById<global::Android.Widget.TextView>(Resource.Id.lblControlLabel);
                var controlBarcode = FindViewById<global::Android.Widget.TextView>(Resource.Id.lblControlBarcode);
                // Text colour follows the same threshold: white on the error background, primary
                // dark on the success one.
                var txtColorId = ViewModel.QuantityControlled > 1 ? Resource.Color.easyStorageWhite : Resource.Color.easyStoragePrimaryDark;
                var txtColor = ContextCompat.GetColor(Context, txtColorId);
                controlLabel.SetTextColor(new global::Android.Graphics.Color(txtColor));
                controlBarcode.SetTextColor(new global::Android.Graphics.Color(txtColor));
            });
        }

        public event EventHandler ControlLocationBarcodeChanged;
        public string ControlLocationBarcode
        {
            get => ViewModel.ControlLocationBarcode;
            set => ViewModel.ControlLocationBarcode = value;
        }

        public event EventHandler QuantityControlledChanged;
        public int QuantityControlled
        {
            get => ViewModel.QuantityControlled;
            set => ViewModel.QuantityControlled = value;
        }

        public event EventHandler ShouldShowLocationBarcodeChanged;
        public bool ShouldShowLocationBarcode => ViewModel.ShouldShowLocationBarcode;
    }
}
