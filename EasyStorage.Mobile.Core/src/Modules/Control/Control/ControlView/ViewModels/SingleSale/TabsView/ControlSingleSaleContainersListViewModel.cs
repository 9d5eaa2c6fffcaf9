/*
 * Builds the container list tab of a single-sale control screen from the parent view model's
 * shared DataModel, and sets which finish and confirm buttons are shown. Watchers on
 * DataModel.Containers and DataModel.SelectedContainerId rebuild the grouped list and recompute
 * button visibility. When the selected container is unfinished and has no quantity difference,
 * they also ask the parent to finish that container. Tapping a row only changes
 * SelectedContainerId on the parent's model, and that change reaches this class again through its
 * watcher. The sale-level commands hand off to the parent's TryFinishControl.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Command;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.SingleSale.TabsView
{
	public class ControlSingleSaleContainersListViewModel : ChildBaseViewModel<ControlSingleSaleMainViewModel>
	{
		/// <summary>
		/// PrepareContainersToDisplay replaces this collection with a new one instead of editing it
		/// in place, so the change reaches bindings through SetProperty.
		/// </summary>
		private MvxObservableCollection<DispatchContainerToDisplay> _containersToDisplay = new MvxObservableCollection<DispatchContainerToDisplay>();
		private IMvxCommand _containerSelected;
		private bool _confirmContainerButtonVisible;
		private IMvxCommand _confirmContainerWithoutControl;
		private bool _confirmSaleWithoutControlButtonVisible;
		private IMvxCommand _confirmSaleControlCommand;
		private bool _finishSaleControlButtonVisibe;
		private IMvxCommand _finishSaleControlCommand;

		public ControlSingleSaleContainersListViewModel(IBaseClassAggregatedService baseClassAggregatedService) :
			base(baseClassAggregatedService)
		{
			ContainersListHeaderModel = new ContainersListHeaderModel(BaseClassAggregatedService.ColorService);
		}

		public MvxObservableCollection<DispatchContainerToDisplay> ContainersToDisplay {
			get => _containersToDisplay;
			set => SetProperty(ref _containersToDisplay, value);
		}

		/// <summary>
		/// The command is created on first access and cached, so every binding gets the same
		/// instance.
		/// </summary>
		public ICommand ContainerSelected => _containerSelected ?? (_containerSelected = new MvxCommand<DispatchContainerToDisplay>(ContainerSelectedHandler));

		public bool ConfirmContainerWithoutControlButtonVisible {
			get => _confirmContainerButtonVisible;
			set => SetProperty(ref _confirmContainerButtonVisible, value);
		}

		/// <summary>
		/// Runs the parent's handler directly; this class only decides, in
		/// CheckIfContainerCanBeConfirmedWithoutControl, whether the button is visible.
		/// </summary>
		public IMvxCommand ConfirmContainerWithoutControl => _confirmContainerWithoutControl ?? (_confirmContainerWithoutControl = new NonParallelCommandAsync(ParentViewModel.ConfirmContainerWithoutControlHandler));

		public bool ConfirmSaleWithoutControlButtonVisible {
			get => _confirmSaleWithoutControlButtonVisible;
			set => SetProperty(ref _confirmSaleWithoutControlButtonVisible, value);
		}

		public IMvxCommand ConfirmSaleWithoutControlCommand => _confirmSaleControlCommand ?? (_confirmSaleControlCommand = new NonParallelCommandAsync(ConfirmSaleWithoutControlHandler));

		public bool FinishSaleControlButtonVisibe {
			get => _finishSaleControlButtonVisibe;
			set => SetProperty(ref _finishSaleControlButtonVisibe, value);
		}

		public IMvxCommand FinishSaleControlCommand => _finishSaleControlCommand ?? (_finishSaleControlCommand = new NonParallelCommandAsync(FinishSaleControl));

		public ContainersListHeaderModel ContainersListHeaderModel { get; set; }

		public override void SetupPropertyWatchers()
		{
			WatchContainers();
			WatchSelectedContainerId();
		}

		private void WatchSelectedContainerId()
		{
			// On a selection change the list is rebuilt so rows reflect the new selection, then
			// the confirm button is re-evaluated, and then the container may be finished
			// automatically.
			WatchProperty(ParentViewModel.DataModel, nameof(ParentViewModel.DataModel.SelectedContainerId), async () =>
			{
				PrepareContainersToDisplay();
				CheckIfContainerCanBeConfirmedWithoutControl();
				await TryFinishSelectedContainer();
			});
		}

		private void WatchContainers()
		{
			WatchProperty(ParentViewModel.DataModel, nameof(ParentViewModel.DataModel.Containers), async () =>
			{
				PrepareContainersToDisplay();
				// The automatic finish is only tried when something is selected.
				if (ParentViewModel.DataModel.SelectedContainerId.HasValue)
				{
					await TryFinishSelectedContainer();
				}
			});
		}

		public void PrepareContainersToDisplay()
		{
			var dispatchContainers = ParentViewModel.DataModel.Containers;

			// If Containers is null, the previous list stays, but button visibility and header
			// colors below are still recalculated.
			if (dispatchContainers != null)
			{
				var containersToDisplay = new MvxObservableCollection<DispatchContainerToDisplay>();

				// Unfinished containers come first under a "to control" header, then finished ones
				// under their own header, and a header is added only for a non-empty group. For
				// example, 2 unfinished and 1 finished give 5 rows: header, 2 items, header, 1
				// item.
				var notFinishedContainers = dispatchContainers.Where(c => !c.IsFinished).ToList();
				if (notFinishedContainers.Any())
				{
					containersToDisplay.Add(new DispatchContainerToDisplay
					{
						IsHeaderItem = true,
						HeaderType = ControlSaleHeaderItemTypes.ToControll,
						HeaderText = BaseClassAggregatedService.LocalizationService.GetString("control_sale_items_to_control")
					});
					// Each row receives the current SelectedContainerId when it is created.
					notFinishedContainers.ForEach(c => containersToDisplay.Add(DispatchContainerToDisplay.CreateDisplayContainer(BaseClassAggregatedService.ColorService, c, ParentViewModel.DataModel.SelectedContainerId)));
				}

				var finishedContainers = dispatchContainers.Where(c => c.IsFinished).ToList();
				if (finishedContainers.Any())
				{
					containersToDisplay.Add(new DispatchContainerToDisplay
					{
						IsHeaderItem = true,
						HeaderType = ControlSaleHeaderItemTypes.Finished,
						HeaderText = BaseClassAggregatedService.LocalizationService.GetString("control_sale_items_finished")
					});
					finishedContainers.ForEach(c => containersToDisplay.Add(DispatchContainerToDisplay.CreateDisplayContainer(BaseClassAggregatedService.ColorService, c, ParentViewModel.DataModel.SelectedContainerId)));
				}

				ContainersToDisplay = containersToDisplay;
			}

			SetFinishControlButtonsVisibility();
			CheckIfContainerCanBeConfirmedWithoutControl();
			// Only real container rows are counted, so the earlier example passes 3. If the list
			// is null, null is passed.
			ContainersListHeaderModel.SetHeaderColors(ContainersToDisplay?.Where(c => !c.IsHeaderItem).Count());
		}

		private void SetFinishControlButtonsVisibility()
		{
			// Finish is offered to any of the three operator roles and confirm-without-control
			// only to OperatorMaster, and only while the sale is not verified.
			FinishSaleControlButtonVisibe = !ParentViewModel.Sale.IsSaleVerified && BaseClassAggregatedService.GlobalStateService.UserData.Roles.Any(r => r == "OperatorBeginner" || r == "Operator" || r == "OperatorMaster");
			ConfirmSaleWithoutControlButtonVisible = !ParentViewModel.Sale.IsSaleVerified && BaseClassAggregatedService.GlobalStateService.UserData.Roles.Any(r => r == "OperatorMaster");
		}

		private void ContainerSelectedHandler(DispatchContainerToDisplay container)
		{
			// Taps on finished containers, or on any container once the sale is verified, are
			// ignored.
			if (container.IsFinished || ParentViewModel.Sale.IsSaleVerified) return;

			if (!BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings.MobileSettings.ControlSettings.AllowToControlByContainer)
			{
				BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("control_confirm_product_control_by_container_is_not_allowed_short"));
				return;
			}

			// Tapping the selected row clears the selection, and tapping another row selects it.
			// Either assignment triggers WatchSelectedContainerId.
			if (container.Id == ParentViewModel.DataModel.SelectedContainerId)
			{
				ParentViewModel.DataModel.SelectedContainerId = null;
			}
			else
			{
				// The id is looked up in DataModel.Containers, so an id not found there leaves the
				// selection null.
				ParentViewModel.DataModel.SelectedContainerId = ParentViewModel.DataModel.Containers.FirstOrDefault(c => c.Id == container.Id)?.Id;
			}
		}

		private async Task FinishSaleControl()
		{
			// The two sale commands differ only in the flag passed to TryFinishControl: false
			// here, true in ConfirmSaleWithoutControlHandler.
			await ParentViewModel.TryFinishControl(false);
		}

		private async Task ConfirmSaleWithoutControlHandler()
		{
			await ParentViewModel.TryFinishControl(true);
		}

		/// <summary>
		/// The button stays hidden when nothing is selected, when the user lacks Operator, or when
		/// the user has OperatorBeginner. For a container picked by a beginner operator,
		/// OperatorMaster is also required. For example, roles {Operator, OperatorMaster} show it
		/// for such a container, while roles {Operator} alone hide it.
		/// </summary>
		private void CheckIfContainerCanBeConfirmedWithoutControl()
		{
			var selectedContainerId = ParentViewModel.DataModel.SelectedContainerId;

			if (!selectedContainerId.HasValue)
			{
				ConfirmContainerWithoutControlButtonVisible = false;
				return;
			}

			if (BaseClassAggregatedService.GlobalStateService.UserData.Roles.All(r => r != "Operator"))
			{
				ConfirmContainerWithoutControlButtonVisible = false;
				return;
			}

			if (BaseClassAggregatedService.GlobalStateService.UserData.Roles.Any(r => r == "OperatorBeginner"))
			{
				ConfirmContainerWithoutControlButtonVisible = false;
				return;
			}

			if (ParentViewModel.DataModel.Containers.FirstOrDefault(c => c.Id == selectedContainerId)?.PickedByBeginnerOperator == true && BaseClassAggregatedService.GlobalStateService.UserData.Roles.Any())
			{
				if (BaseClassAggregatedService.GlobalStateService.UserData.Roles.All(r => r != "OperatorMaster"))
				{
					ConfirmContainerWithoutControlButtonVisible = false;
					return;
				}
			}

			ConfirmContainerWithoutControlButtonVisible = true;
		}


		private async Task TryFinishSelectedContainer()
		{
			var selectedContainer = ParentViewModel.DataModel.Containers.FirstOrDefault(c => c.Id == ParentViewModel.DataModel.SelectedContainerId);

			// With no selection or no matching container, selectedContainer is null, the lifted
			// comparison with false fails, and nothing is finished.
			if (selectedContainer?.IsFinished == false && !selectedContainer.DifferenceInQuantityAfterControl)
			{
				await ParentViewModel.FinishContainerHandler(false);
			}
		}
	}
}
