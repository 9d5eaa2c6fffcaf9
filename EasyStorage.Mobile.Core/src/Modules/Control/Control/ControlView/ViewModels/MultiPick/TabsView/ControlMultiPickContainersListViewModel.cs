/*
 * Turns the parent view model's dispatch containers into one flat list for a tab, with a header
 * row before the containers still to control and another before the finished ones. A watcher on
 * the parent data model's Containers property reruns the rebuild whenever that property changes.
 * Each rebuild swaps in a whole new collection and then recolours the list header from the number
 * of real container rows.
 */
using System.Collections.Generic;
using System.Linq;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.ViewModels.MultiPick.TabsView
{
    /// <summary>
    /// Reads all its source data through ParentViewModel.DataModel rather than holding its own copy
    /// of the containers.
    /// </summary>
    public class ControlMultiPickContainersListViewModel : ChildBaseViewModel<ControlMultiPickMainViewModel>
    {
        private MvxObservableCollection<DispatchContainerToDisplay> _containersToDisplay = new MvxObservableCollection<DispatchContainerToDisplay>();
        private bool _finishSaleControl;
        public ContainersListHeaderModel ContainersListHeaderModel { get; set; }

        public ControlMultiPickContainersListViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
        {
            ContainersListHeaderModel = new ContainersListHeaderModel(base.BaseClassAggregatedService.ColorService);
        }

        public override void SetupPropertyWatchers()
        {
            // Registered here so that PrepareContainersToDisplay runs on each change of the
            // parent's Containers property.
            base.WatchProperty(ParentViewModel.DataModel, "Containers", PrepareContainersToDisplay, false);
        }

        public void PrepareContainersToDisplay()
        {
            // When Containers is null, the previous list stays in place, but the header colours
            // are still recomputed below.
            if (ParentViewModel.DataModel.Containers != null)
            {
                // The rows are built in a separate collection and assigned once, so bound views
                // get a single property change instead of one per added row.
                MvxObservableCollection<DispatchContainerToDisplay> containersToDisplay = new MvxObservableCollection<DispatchContainerToDisplay>();
                List<GetDispatchContainersForSaleResponse.DispatchedContainer> notFinishedContainers = ParentViewModel.DataModel.Containers.Where(c => !c.IsFinished).ToList();
                // A group's header is added only when that group has rows. For example, two
                // unfinished and one finished container give five rows: a header, two containers,
                // a header and one container.
                if (notFinishedContainers.Any())
                {
                    containersToDisplay.Add(new DispatchContainerToDisplay
                    {
                        IsHeaderItem = true,
                        HeaderType = ControlSaleHeaderItemTypes.ToControll,
                        HeaderText = base.BaseClassAggregatedService.LocalizationService.GetString("control_sale_items_to_control")
                    });
                    notFinishedContainers.ForEach(c =>
                    {
                        containersToDisplay.Add(DispatchContainerToDisplay.CreateDisplayContainer(base.BaseClassAggregatedService.ColorService, c, null));
                    });
                }
                List<GetDispatchContainersForSaleResponse.DispatchedContainer> finishedContainers = ParentViewModel.DataModel.Containers.Where(c => c.IsFinished).ToList();
                if (finishedContainers.Any())
                {
                    containersToDisplay.Add(new DispatchContainerToDisplay
                    {
                        IsHeaderItem = true,
                        HeaderType = ControlSaleHeaderItemTypes.Finished,
                        HeaderText = base.BaseClassAggregatedService.LocalizationService.GetString("control_sale_items_finished")
                    });
                    finishedContainers.ForEach(c =>
                    {
                        containersToDisplay.Add(DispatchContainerToDisplay.CreateDisplayContainer(base.BaseClassAggregatedService.ColorService, c, null));
                    });
                }
                ContainersToDisplay = containersToDisplay;
            }
            // Header rows are left out of the count, so the five-row example passes 3. A null list
            // passes a null count.
            ContainersListHeaderModel.SetHeaderColors(ContainersToDisplay?.Where(c => !c.IsHeaderItem).Count());
        }

        public MvxObservableCollection<DispatchContainerToDisplay> ContainersToDisplay
        {
            get
            {
                return _containersToDisplay;
            }
            set
            {
                SetProperty<MvxObservableCollection<DispatchContainerToDisplay>>(ref _containersToDisplay, value, "ContainersToDisplay");
            }
        }

        public bool FinishSaleControl
        {
            get
            {
                return _finishSaleControl;
            }
            set
            {
                SetProperty<bool>(ref _finishSaleControl, value, "FinishSaleControl");
            }
        }
    }
}
