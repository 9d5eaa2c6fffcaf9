/*
 * Hosts the putaway or move step of an operator task: it inflates the putaway layout, picks the
 * title from the view model's MoveProduct flag, and steers focus between the source and
 * destination storage inputs. When the task row came from a barcode reader, the source input is
 * filled with the row's source storage barcode whenever it attaches to the window, and focus
 * starts on the destination. Otherwise focus starts on the source and moves to the destination
 * when the view model raises SourceStorageHasBeeFoundFound. Back presses are forwarded to the
 * shared operator task base view model.
 */
using Android.Runtime;
using Android.Views;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StorageInputControlView;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskBaseView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskPutawayView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTask.OperatorTaskPutawayView.Fragments
{
    /// <summary>
    /// Shown in the main activity's fragment root holder and added to the back stack; the
    /// int.MinValue arguments leave the animation and transition values unset, and Inclusive
    /// popping also removes the named entry itself.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainViewModel),
        Resource.Id.FragmenRootHolder,
        true,
        int.MinValue,
        int.MinValue,
        int.MinValue,
        int.MinValue,
        int.MinValue,
        popBackStackImmediateFlag: MvxPopBackStack.Inclusive

    )]
    [Register("EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTaskPutawayView.Fragments.OperatorTaskPutawayViewFragment")]
    public class OperatorTaskPutawayViewFragment : FragmentBase<OperatorTaskPutawayViewModel>, IFragmentWithBackButtonImplementationBase
    {
        #region properties

        /// <summary>
        /// Assigned in FindAndConfigureControls; null! only silences the nullability check, so any
        /// handler that touches these before then hits a null.
        /// </summary>
        private StorageInputControl _sourceStorageInput = null!;
        private StorageInputControl _destinationStorageInput = null!;

        #endregion

        #region fragment

        protected override View InflateAndSetTitle()
        {
            // Any failure during inflation or title setting is logged here before it propagates.
            try
            {
                var view = this.BindingInflate(Resource.Layout.fragment_Operator_Task_Putaway, null);

                // One layout serves both flows; only the title tells a move from a putaway.
                if (ViewModel.MoveProduct)
                    SetTitle(Resource.String.Operator_Tasks_Move);
                else
                    SetTitle(Resource.String.Operator_Tasks_Putaway);

                return view;
            }
            catch (Exception ex)
            {
                ServiceLocator.CreateLoggerService<OperatorTaskPutawayViewFragment>()
                    .CreateEvent($"{ex.Message}").AddException(ex).LogError();
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
        }

        #endregion

        #region configure

        protected override void FindAndConfigureControls()
        {
            // Find and store control references
            _sourceStorageInput = View!.FindViewById<StorageInputControl>(Resource.Id.SourceStorageInput)!;
            _destinationStorageInput = View!.FindViewById<StorageInputControl>(Resource.Id.DestinationStorageInput)!;

        }
        #endregion

        #region setup

        protected override void ConfigureSubscriptions()
        {
            // Only scanned tasks subscribe, because only they already carry a known source storage
            // barcode to prefill.
            if (ViewModel.OperatorTaskRowModel.IsFromBarcodeReader)
            {
                // Filling StorageCode on attach instead of immediately writes it once the control
                // is in the window, and again on every reattach.
                _sourceStorageInput.ViewAttachedToWindow += ViewAttachedToWindow;
            }
        }
        #endregion

        #region initialization

        protected override Task InitializeView()
        {
            // Removed again in CleanupEventHandlers so the view model does not keep calling into a
            // destroyed fragment.
            ViewModel.SourceStorageHasBeeFoundFound += ViewModel_SourceStorageHasBeeFoundFound;

            if (ViewModel.OperatorTaskRowModel.IsFromBarcodeReader)
            {
                // The source is prefilled from the scan, so the operator starts at the
                // destination.
                _destinationStorageInput.RequestFocus();
            }
            else
            {
                _sourceStorageInput.RequestFocus();
            }
            return Task.CompletedTask;
        }

        #endregion

        #region cleanup

        protected override void DisposeSubscriptions()
        {
            // Repeats the IsFromBarcodeReader test from ConfigureSubscriptions so the handler is
            // removed only in the case where it was added.
            if (ViewModel.OperatorTaskRowModel.IsFromBarcodeReader)
            {
                _sourceStorageInput.ViewAttachedToWindow -= ViewAttachedToWindow;
            }
        }

        protected override void CleanupEventHandlers()
        {
            ViewModel.SourceStorageHasBeeFoundFound -= ViewModel_SourceStorageHasBeeFoundFound;
        }
        #endregion

        #region IFragmentWithBackButtonImplementationBase

        public async void BackPressed(Action backPressedActivityImpl)
        {
            // async void because the interface method returns void; the cast selects
            // OperatorTaskBaseViewModel's OnBackPressed, which receives the activity's own back
            // action.
            await ((OperatorTaskBaseViewModel)ViewModel).OnBackPressed(backPressedActivityImpl);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs when the view model reports the source storage as found, handing focus from the
        /// source input to the destination.
        /// </summary>
        private void ViewModel_SourceStorageHasBeeFoundFound(object? sender, EventArgs e)
        {
            _sourceStorageInput.ClearFocus();
            _destinationStorageInput.RequestFocus();
        }

        /// <summary>
        /// The sender is _sourceStorageInput, the only control this handler is attached to.
        /// </summary>
        private void ViewAttachedToWindow(object? sender, View.ViewAttachedToWindowEventArgs e)
        {
            ((StorageInputControl)sender!).StorageCode = ViewModel.OperatorTaskRowModel.SourceStorageBarcode;
        }

        #endregion
    }
}
