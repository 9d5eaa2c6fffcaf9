/*
 * Drives the form that moves a container to a storage in another warehouse. Two storage input
 * controls pick the source container and the destination. The callback given with each control's
 * focus model passes that control's warehouse id as the other control's DisabledWarehouseIds. A
 * focus and validation manager covers both fields and the move button and calls the view model's
 * MoveHandler on automatic submission. The view model holds InitView so it can reset the model and
 * both controls. InitializeChildViewsObsoleteInFuture must run first, since InitView and the
 * validator use the control fields it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Infrastructure.Extensions;
using EasyStorage.Mobile.Android.Infrastructure.Views;
using EasyStorage.Mobile.Android.Modules.Other.ActionButtonControlView;
using EasyStorage.Mobile.Android.Modules.Other.EasyStorageEditTextControlView;
using EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StorageInputControlView;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Container.MoveContainerBetweenWarehousesView.ViewModels;
using MvvmCross.Binding.Bindings;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.ViewModels;
using AndroidX.ViewPager.Widget;
using MvvmCross.Plugin.Messenger;

namespace EasyStorage.Mobile.Android.Modules.Warehouse.Container.MoveContainerBetweenWarehousesView.Fragments
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.main_view_fragment_container, true, int.MinValue, int.MinValue, int.MinValue, int.MinValue, int.MinValue, null, false, null, "", MvxPopBackStack.Inclusive)]
    [Register("EasyStorage.Mobile.Android.Modules.Warehouse.Container.MoveContainerBetweenWarehousesView.Fragments.MoveContainerBetweenWarehousesViewFragment")]
    public class MoveContainerBetweenWarehousesViewFragment : FragmentBase<MoveContainerBetweenWarehousesViewModel>
    {
        /// <summary>
        /// Edits the view model's Container; its warehouse is disabled in the destination control.
        /// </summary>
        private StorageInputControl _sourceContainer;
        private StorageInputControl _destinationStorage;
        private ActionButtonControl _moveButton;

        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(Resource.Layout.move_container_between_warehouses_view_fragment, null);
            SetTitle(Resource.String.move_container_between_warehouses_title);
            return view;
        }

        protected override void InitializeChildViewsObsoleteInFuture()
        {
            _sourceContainer = this.View.FindViewById<StorageInputControl>(Resource.Id.Container);
            _destinationStorage = this.View.FindViewById<StorageInputControl>(Resource.Id.DestinationStorage);
            _moveButton = this.View.FindViewById<ActionButtonControl>(Resource.Id.MoveButton);

            // Handing InitView to the view model lets it reset both the model and the input
            // controls without referencing the views.
            ViewModel.InitView = InitView;
        }

        protected override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {

            // The controls are initialized before the validator wraps them in focus models.
            InitView();
            ConfigureFormValidator();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns a completed task so it fits as a focus control model callback.
        /// </summary>
        private Task SetDestinationStorageDisabledWarehouseIds()
        {
            // No source chosen gives an empty list; a source in warehouse W gives a one-element
            // list holding W.
            _destinationStorage.DisabledWarehouseIds = _sourceContainer.Storage == null
                ? Enumerable.Empty<Guid>().ToList()
                : new List<Guid> { _sourceContainer.Storage.WarehouseId };

            return Task.CompletedTask;
        }

        /// <summary>
        /// Mirrors the method above: the destination's warehouse, if any, becomes the only disabled
        /// warehouse in the source control.
        /// </summary>
        private Task SetSourceStorageDisabledWarehouseIds()
        {
            _sourceContainer.DisabledWarehouseIds = _destinationStorage.Storage == null
                ? Enumerable.Empty<Guid>().ToList()
                : new List<Guid> { _destinationStorage.Storage.WarehouseId };

            return Task.CompletedTask;
        }

        /// <summary>
        /// Resets the model first, then both controls.
        /// </summary>
        private void InitView()
        {
            ViewModel.InitModel();

            _sourceContainer.Init();
            _destinationStorage.Init();
        }

        private void ConfigureFormValidator()
        {
            // Both locals refer to the same ViewModel instance.
            var viewModel = ViewModel;
            var fragmentViewModel = ViewModel;

            // Each entry pairs a view model property name with a check that the property is set,
            // the control that edits it and the callback that updates the opposite control; the
            // source entry comes first.
            var focusControlModels = new List<FocusControlModel>
            {
                new FocusControlModel(
                    nameof(fragmentViewModel.Container),
                    () => ViewModel.Container != null, _sourceContainer,
                    SetDestinationStorageDisabledWarehouseIds),

                new FocusControlModel(
                    nameof(fragmentViewModel.DestinationStorage),
                    () => ViewModel.DestinationStorage != null, _destinationStorage,
                    SetSourceStorageDisabledWarehouseIds)

            };

            // The manager is stored on the view model and gets the move button plus an automatic
            // submission callback that runs ViewModel.MoveHandler().
            viewModel.FormFocusAndValidationManager = 
                new FormFocusAndValidationManager<MoveContainerBetweenWarehousesViewModel>(
                    fragmentViewModel, focusControlModels, _moveButton, onAutomaticFormSubmission: () => ViewModel.MoveHandler());
        }
    }
}
