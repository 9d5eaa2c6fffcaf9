/*
 * Runs the location and container page of a stocktake without a product, shown in the stocktake
 * view pager. It excludes shelf and packaging zones from the location input and, when the parent's
 * StocktakeProcessModel exists, limits location and container to that model's ids. It then
 * prefills the location code and focuses location or container depending on whether the parent
 * already has a Location. A messenger subscription writes a selected container's barcode into the
 * container input, and a watcher on the parent's Location focuses the container for bulk
 * locations, runs ProcessStocktake otherwise, or clears Container once the location is cleared.
 */
using Android.Runtime;
using Android.Views;
using EasyStorage.Common.Modules.Warehouse.Zone;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StorageInputControlView;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView.Models;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView.Fragments
{
    using EasyStorage.Mobile.Core.Infrastructure.Extensions;
    using EasyStorage.Mobile.Core.Modules.Warehouse.Stocktake.StocktakeProcessView.Models;
    using MvvmCross.Plugin.Messenger;

    /// <summary>
    /// Placed as a page of the stocktake view pager under the main activity.
    /// </summary>
    [MvxViewPagerFragmentPresentation(ViewPagerResourceId = Resource.Id.StocktakeViewViewPagerStocktakeView, ActivityHostViewModelType = typeof(MainViewModel))]
    [Register("EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTaskStocktakeView.Fragments.StocktakeOpenStorageFragment")]
    public class StocktakeOpenStorageFragment : FragmentBase<StocktakeOpenStorageViewModel>
    {
        #region properties

        private StorageInputControl _container = null!;
        private StorageInputControl _location = null!;
        /// <summary>
        /// The messenger keeps the subscription only while this token lives, so it must be stored;
        /// disposing it in DisposeSubscriptions unsubscribes.
        /// </summary>
        private MvxSubscriptionToken _onStocktakeContainerSelected = null!;
        #endregion

        #region fragment

        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.fragment_OperatorTask_Stocktake_StocktakeOpenStorage, null);
            SetTitle(Resource.String.ProcessStocktake_Title_StocktakeWithoutProduct);

            return view;
        }

        #endregion

        #region configure

        protected override void FindAndConfigureControls()
        {
            // Find and store control references
            _location = View!.FindViewById<StorageInputControl>(Resource.Id.StocktakeOpenStorageResolveLocation)!;
            _container = View!.FindViewById<StorageInputControl>(Resource.Id.StocktakeOpenStorageResolveContainer)!;

            // Configure controls that don't need bindings
            if (_location != null)
            {
                // Shelf and packaging zones are rejected for the location, whether or not a
                // process model exists.
                _location.DisabledZoneTypes = [ZoneType.Shelf, ZoneType.Packaging];
                // With a process model the location is pinned to its LocationId; for example,
                // LocationId 42 gives AllowedStorageIds [42].
                if (ViewModel.ParentViewModel.StocktakeOpenModel.StocktakeProcessModel != null)
                    _location.AllowedStorageIds = [ViewModel.ParentViewModel.StocktakeOpenModel.StocktakeProcessModel.LocationId];
            }

            if (_container != null)
            {
                // A missing process model or a null ContainerId leaves AllowedStorageIds unset;
                // the ! and .Value are reached only once ContainerId is known non-null.
                if (ViewModel.ParentViewModel.StocktakeOpenModel.StocktakeProcessModel?.ContainerId != null)
                    _container.AllowedStorageIds = [ViewModel.ParentViewModel.StocktakeOpenModel.StocktakeProcessModel.ContainerId!.Value];
            }
        }

        protected override void ConfigureSubscriptions()
        {
            // Each StocktakeContainerSelected message overwrites the container input with that
            // container's barcode.
            _onStocktakeContainerSelected = ServiceLocator.Messenger.Subscribe<StocktakeContainerSelected>(s => _container.StorageCode = s.Container.Barcode);
        }

        #endregion

        #region setup

        protected override void SetupPropertyWatchers()
        {
            // The only watcher here ties focus and processing to the parent's Location.
            WatchLocationChange();
        }


        #endregion

        #region initialization

        protected override Task InitializeView()
        {
            // Prefills the location code from the process model so a resumed stocktake starts at
            // its location.
            if (ViewModel.ParentViewModel.StocktakeOpenModel.StocktakeProcessModel != null)
                _location.LocationCode = ViewModel.ParentViewModel.StocktakeOpenModel.StocktakeProcessModel.LocationCode;

            // Exactly one of the two focus branches runs: with no Location yet the operator starts
            // at the location, otherwise at the container.
            if (_location != null && ViewModel.ParentViewModel.Location == null)
            {
                _location.RequestFocus();
            }

            if (_container != null && ViewModel.ParentViewModel.Location != null)
            {
                _container.RequestFocus();
            }

            return Task.CompletedTask;
        }

        #endregion

        #region cleanup

        protected override void DisposeSubscriptions()
        {
            // DisposeIfNotNull covers the case where ConfigureSubscriptions never ran and the
            // token is still null.
            _onStocktakeContainerSelected.DisposeIfNotNull();
        }
        #endregion

        #region Private Methods

        private void WatchLocationChange()
        {
            // The property name is passed as a string, so it must keep matching the parent's
            // Location property or the callback never fires.
            ViewModel.WatchProperty(ViewModel.ParentViewModel, "Location", async () =>
            {
                if (ViewModel.ParentViewModel.Location != null)
                {
                    // A bulk location still needs a container, so focus moves there; any other
                    // location is processed at once without one.
                    if (ViewModel.ParentViewModel.IsBulkLocationSelected())
                    {
                        _container.RequestFocus();
                    }
                    else
                    {
                        await ViewModel.ParentViewModel.ProcessStocktake();
                    }
                }
                else
                {
                    // Clearing the location also clears Container, so no container stays paired
                    // with a location that is gone.
                    ViewModel.ParentViewModel.Container = null;
                }
            });
        }

        #endregion
    }
}
