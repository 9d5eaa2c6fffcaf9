/*
 * Shows one dispatch package and lets the view model open a dialog listing all of that package's
 * products. InitializeView hands the view model a delegate to ShowAllDispatchPackageProducts. When
 * that delegate is invoked, a separate view model prepared with the current PackageModel is bound
 * to a fragment and shown in an OK dialog. PackageMetadata and PackageModel pass through to the
 * view model and are listed for external change binding.
 */
using EasyStorage.Mobile.Android.Infrastructure.BaseControl;
using EasyStorage.Mobile.Android.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Infrastructure.Dialogs.DialogService;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Controls.DispatchPackagesControlView;
using MvvmCross;
using MvvmCross.Platforms.Android;
using static EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Controls.DispatchPackagesControlView.DispatchPackagesControlViewModel;

namespace EasyStorage.Mobile.Android.Modules.Control.Control.ControlView.Controls.DispatchPackagesControlView
{
    public class DispatchPackagesControl : BaseBindableControl<DispatchPackagesControlViewModel>
    {
        public DispatchPackagesControl(global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) :
            base(context, attrs, Resource.Layout.control_dispatchpackages_control)
        {
        }

        protected override Task InitializeView()
        {
            ViewModel.ShowAllDispatchPackageProductsAction = ShowAllDispatchPackageProducts;
            return Task.CompletedTask;
        }

        protected override List<TwoWayBindingPropertyChangedConfigurationModel> ConfigureExternalPropertyChangedBindings()
        {
            return
            [
                new(nameof(PackageMetadata), () => PackageMetadataChanged),
                new(nameof(PackageModel), () => PackageModelChanged)
            ];
        }

        private async Task ShowAllDispatchPackageProducts()
        {
            var dialogService = Mvx
              .IoCProvider
              .Resolve<IDialogService>();
            var activity = Mvx
              .IoCProvider
              .Resolve<IMvxAndroidCurrentTopActivity>()
              .Activity;
            // The dialog service and the current top activity are resolved on each call. With no
            // activity on top, the method returns without showing anything.
            if (activity is not null)
            {
                // The dialog's view model shares the control's aggregated service and is prepared
                // with the package model as it stands at the moment of the call.
                DispatchPackageProductsViewModel vm = new(ViewModel.BaseClassAggregatedService);
                vm.Prepare(ViewModel.PackageModel);
                DispatchPackageProductsViewFragment v = new() { DataContext = vm };
                using var dialog = await dialogService
                  .CreateDialogWithFragmentOk(
                      "DispatchPackageProductsListDialog",
                      v,
                      _ => Task.CompletedTask,
                      new()
                      {
                          Title = ViewModel.BaseClassAggregatedService.LocalizationService.GetString("control_dispatch_package_products_list_dialog_title"),
                          FocusHandledByContentControls = true
                      });
                // Show returns a task that yields another task, so the first await obtains the
                // inner task and the second waits for it. The using declaration disposes the
                // dialog only after both have completed.
                await await dialog.Show();
            }
        }

        public event EventHandler PackageMetadataChanged;
        public DispatchPackageMetadata PackageMetadata
        {
            get => ViewModel.PackageMetadata;
            set => ViewModel.PackageMetadata = value;
        }

        public event EventHandler PackageModelChanged;
        public DispatchPackageModel PackageModel
        {
            get => ViewModel.PackageModel;
            set => ViewModel.PackageModel = value;
        }
    }
}
