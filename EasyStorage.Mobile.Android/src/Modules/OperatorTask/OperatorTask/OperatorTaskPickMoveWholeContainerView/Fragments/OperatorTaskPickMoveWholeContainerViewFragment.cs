/*
 * Runs the screen for moving a whole container during a pick task, choosing a source storage and a
 * destination storage. The control fields set in FindAndConfigureControls are used later by
 * InitializeView and ConfigureValidator, so the lookup has to come first. The flow matches the
 * basket-move screen except that pre-filling the source depends on the view model's
 * AutoFillSourceStorage flag. Destination limits come from the task row. The validator lets the
 * move button or automatic submission reach MoveHandler once both storages are set.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.Runtime;
using Android.Views;
using EasyStorage.Mobile.Android.Infrastructure.BaseFragments;
using EasyStorage.Mobile.Android.Infrastructure.Components;
using EasyStorage.Mobile.Android.Modules.Other.ActionButtonControlView;
using EasyStorage.Mobile.Android.Modules.Warehouse.Storage.StorageInputControlView;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskPickMoveWholeContainerView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTask.OperatorTaskPickMoveWholeContainerView.Fragments;

/// <summary>
/// Presented in MainViewModel's content_frame; the Register string, not the C# namespace, sets the
/// Java-side class name.
/// </summary>
[MvxFragmentPresentation(typeof(MainViewModel),
    Resource.Id.content_frame,
    true)]
[Register("EasyStorage.Mobile.Android.Modules.OperatorTask.OperatorTaskPickMoveWholeContainerView.Fragments.OperatorTaskPickMoveWholeContainerViewFragment")]
public class OperatorTaskPickMoveWholeContainerViewFragment
    : FragmentBase<OperatorTaskPickMoveWholeContainerViewModel>, IFragmentWithBackButtonImplementationBase
{
    StorageInputControl _moveContainerSourceStorage;
    StorageInputControl _moveContainerDestinationStorage;
    ActionButtonControl _moveButton;
    protected override View InflateAndSetTitle()
    {
        var view = this.BindingInflate(Resource.Layout.operator_task_pick_move_whole_container_view_fragment, null);
        SetTitle(Resource.String.OperatorTaskGroup_OperatorContainerListView_PickMoveWhole_Title);
        return view;
    }
    protected override void FindAndConfigureControls()
    {

        _moveContainerSourceStorage = View.FindViewById<StorageInputControl>(Resource.Id.MoveContainerStorage_Source_StorageInputControl);
        _moveContainerDestinationStorage = View.FindViewById<StorageInputControl>(Resource.Id.MoveContainerStorage_Destination_StorageInputControl);
        _moveButton = View.FindViewById<ActionButtonControl>(Resource.Id.MoveContainerStorage_Move_ActionButtonControl);
    }
    protected override Task InitializeView()
    {
        ViewModel.InitModel();
        // OperatorTaskRowModel is dereferenced directly in
        // SetAllowedStorageIdsForDestinationStorage, so it has to be available right after
        // InitModel.
        SetAllowedStorageIdsForDestinationStorage();

        // Both conditions are required: a row barcode with AutoFillSourceStorage false leaves the
        // source input empty, and a true flag with a null or empty barcode also fills nothing.
        if(!string.IsNullOrEmpty(ViewModel.OperatorTaskRowModel?.SourceStorageBarcode) && ViewModel.AutoFillSourceStorage)
        {
            _moveContainerSourceStorage.StorageCode = ViewModel.OperatorTaskRowModel.SourceStorageBarcode;
        }

        return Task.CompletedTask;
    }
    protected override void ConfigureValidator()
    {
        // Lists the two storage checks in source-then-destination order, each a non-null test on
        // the matching view-model property paired with its input control.
        ViewModel.FormFocusAndValidationManager = new FormFocusAndValidationManager<OperatorTaskPickMoveWholeContainerViewModel>(
            ViewModel,
            new()
            {
                new("SourceStorage", () => ViewModel.SourceStorage != null, _moveContainerSourceStorage),
                new("DestinationStorage", () => ViewModel.DestinationStorage != null, _moveContainerDestinationStorage),
            },
            actionButton: _moveButton,
            onAutomaticFormSubmission: () => ViewModel.MoveHandler());
    }
    /// <summary>
    /// async void, so the caller gets nothing to await; the activity's back behaviour goes to the
    /// view model's OnBackPressed rather than running here.
    /// </summary>
    public async void BackPressed(System.Action backPressedActivityImpl)
    {
        await ViewModel.OnBackPressed(backPressedActivityImpl);
    }

    /// <summary>
    /// Each of the three limits is applied only when the task row provides it, and an absent value
    /// keeps the control's current setting. Example: a barcode plus zone id 7 and no storage id
    /// sets LocationCode and AllowedZoneIds [7] and leaves AllowedStorageIds unchanged.
    /// </summary>
    private void SetAllowedStorageIdsForDestinationStorage()
    {
        if(ViewModel.OperatorTaskRowModel.DestinationStorageId.HasValue)
        {
            _moveContainerDestinationStorage.AllowedStorageIds = [ViewModel.OperatorTaskRowModel.DestinationStorageId.Value];
        }

        if(!string.IsNullOrEmpty(ViewModel.OperatorTaskRowModel.DestinationStorageBarcode))
        {
            _moveContainerDestinationStorage.LocationCode = ViewModel.OperatorTaskRowModel.DestinationStorageBarcode;
        }

        if(ViewModel.OperatorTaskRowModel.DestinationStorageZoneId.HasValue)
        {
            _moveContainerDestinationStorage.AllowedZoneIds = [ViewModel.OperatorTaskRowModel.DestinationStorageZoneId.Value];
        }
    }
}
