using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Modules.Other.ActionButtonControlView;
using EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StorageInputControlView;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Container.MoveContainerView.ViewModels;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Android.Views.ViewGroup;
using static MvvmCross.Platforms.Android.Binding.BindingContext.MvxBindingContextOwnerExtensions;
using R = EasyStorage.Mobile.Android.Resource;

namespace EasyStorage.Mobile.Android.Modules.Warehouse.Container.MoveContainerView.Fragments
{
    /// <summary>
    /// Represents the view fragment to display move container.
    /// </summary>
    /// <seealso cref="FragmentBase{MoveContainerViewModel}" />
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.main_activity_content_frame, AddToBackStack = true)]
    public class MoveContainerViewFragment : FragmentBase<MoveContainerViewModel>
    {
        /// <summary>
        /// The source container.
        /// </summary>
        private StorageInputControl _sourceContainer;

        /// <summary>
        /// The destination storage.
        /// </summary>
        private StorageInputControl _destinationStorage;

        /// <summary>
        /// The move button.
        /// </summary>
        private ActionButtonControl _moveButton;

        /// <inheritdoc />
        protected override View InflateAndSetTitle()
        {
            var view = this.BindingInflate(R.Layout.move_container_view, null);

            SetTitle(R.String.move_container_title);

            return view;
        }

        /// <inheritdoc />
        protected override void InitializeChildViewsObsoleteInFuture()
        {
            _sourceContainer = View.FindViewById<StorageInputControl>(R.Id.sicrv_SourceContainer);
            _destinationStorage = View.FindViewById<StorageInputControl>(R.Id.sicrv_DestinationStorage);
            _moveButton = View.FindViewById<ActionButtonControl>(Resource.Id.bfcrv_Submit);

            ViewModel.InitView = InitView;
        }

        /// <inheritdoc />
        protected override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {
            InitView();
            ConfigureFormValidator();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Sets the allowed warehouse ids of destination storage with container source storage warehouse id.
        /// </summary>
        /// <returns>The task object representing the asynchronous operation.</returns>
        private Task SetDestinationStorageAllowedWarehouseIds()
        {
            _destinationStorage.AllowedWarehouseIds = _sourceContainer.Storage == null
                ? Enumerable.Empty<Guid>().ToList()
                : [_sourceContainer.Storage.WarehouseId];

            return Task.CompletedTask;
        }

        /// <summary>
        /// Sets the allowed warehouse ids of source storage with destination storage warehouse id.
        /// </summary>
        /// <returns>The task object representing the asynchronous operation.</returns>
        private Task SetSourceStorageAllowedWarehousIds()
        {
            _sourceContainer.AllowedWarehouseIds = _destinationStorage.Storage == null
                ? Enumerable.Empty<Guid>().ToList()
                : [_destinationStorage.Storage.WarehouseId];

            return Task.CompletedTask;
        }

        /// <summary>
        /// Initializes the view.
        /// </summary>
        private void InitView()
        {
            _sourceContainer.Init();
            _destinationStorage.Init();
        }

        /// <summary>
        /// Configures the form validator.
        /// </summary>
        private void ConfigureFormValidator()
        {
            var controlModels = new List<FocusControlModel>
            {
                new FocusControlModel(nameof(ViewModel.Container), () => ViewModel.Container != null, _sourceContainer, SetDestinationStorageAllowedWarehouseIds),
                new FocusControlModel(nameof(ViewModel.DestinationStorage), () => ViewModel.DestinationStorage != null, _destinationStorage, SetSourceStorageAllowedWarehousIds)
            };

            ViewModel.FormFocusAndValidationManager = new FormFocusAndValidationManager<MoveContainerViewModel>(ViewModel, controlModels, _moveButton, onAutomaticFormSubmission: () => ViewModel.MoveHandler());
        }
    }
}
