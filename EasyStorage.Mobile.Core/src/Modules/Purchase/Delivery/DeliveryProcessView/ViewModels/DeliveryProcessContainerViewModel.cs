/*
 * Keeps a grouped list of the containers of the parent view model's delivery, and opens a
 * container's products when one of its rows is picked. Initialization builds the localized header
 * texts and registers two messenger subscriptions. Only then does it publish the request with the
 * delivery id, so a reply delivered during Publish still finds a listener. Each fetched reply
 * replaces the whole list with rows sorted by task state, and each group starts with a header row.
 * A lock-change message updates one row in place, and Dispose drops both subscriptions.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess;
using GetDeliveryContainersRequest = EasyStorage.Mobile.Core.Models.Messenger.DeliveryProcess.GetDeliveryContainersRequest;
using EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.Purchase.Delivery.DeliveryProcessView;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Serilog;
using System;
using System.Linq;
using System.Windows.Input;
using EasyStorage.Common.Modules.OperatorTask.OperatorTask;

namespace EasyStorage.Mobile.Core.Modules.Purchase.Delivery.DeliveryProcessView.ViewModels
{
    public class DeliveryProcessContainerViewModel : ChildBaseViewModel<DeliveryProcessViewModel>, IDisposable
    {
        #region Fields

        /// <summary>
        /// MvvmCross keeps a subscription alive only while its token is referenced, so both tokens
        /// stay in fields until Dispose releases them.
        /// </summary>
        private MvxSubscriptionToken _deliveryContainersFetchedToken;
        private MvxSubscriptionToken _deliveryContainerIsLockedPropertyChangedToken;

        /// <summary>
        /// Header text for each task state, filled at initialization; a state without an entry here
        /// gets no header row.
        /// </summary>
        private Dictionary<TaskState, string> _taskStateHeaderMapping;

        #endregion
        #region Properties

        private MvxObservableCollection<DeliveryStorageListRowModel> _deliveryContainers = new MvxObservableCollection<DeliveryStorageListRowModel>();
        public MvxObservableCollection<DeliveryStorageListRowModel> DeliveryContainers
        {
            get { return _deliveryContainers; }
            set => SetProperty(ref _deliveryContainers, value);
        }

        private ICommand? _deliveryContainerSelected;
        public ICommand DeliveryContainerSelected
        {
            get { return _deliveryContainerSelected ??= new MvxAsyncCommand<DeliveryStorageListRowModel>(DeliveryContainerSelectedHandler); }
        }

        #endregion
        public DeliveryProcessContainerViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
        {
        }

        public override Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {
            // This must exist before any DeliveryContainersFetched message is handled, because
            // that handler enumerates it.
            _taskStateHeaderMapping = new Dictionary<TaskState, string>()
            {
                { TaskState.Created    , BaseClassAggregatedService.LocalizationService.GetString("delivery_process_container_to_release")},
                { TaskState.InProgress , BaseClassAggregatedService.LocalizationService.GetString("delivery_process_container_released")},
                { TaskState.Completed  , BaseClassAggregatedService.LocalizationService.GetString("delivery_process_container_moved")}
            };

            ConfigureEvents();

            BaseClassAggregatedService.Messenger.Publish(new GetDeliveryContainersRequest(this) { DeliveryId = ParentViewModel.DeliveryProcessModel.Delivery.Id });

            BaseClassAggregatedService.KeyboardService.HideKeyboard();

            return Task.CompletedTask;
        }

        public async Task DeliveryContainerSelectedHandler(DeliveryStorageListRowModel deliveryContainer)
        {
            // Header rows carry no container data, since their Id and DeliveryId stay at their
            // defaults.
            if (deliveryContainer.IsHeader)
            {
                return; //Nothing, because it is a row with a header.
            }

            // The products view receives the tapped row and the parent's current delivery object.
            await ShowViewModel<DeliveryProcessStorageProductsViewModel, ShowDeliveryProcessStorageProductsModel>(new ShowDeliveryProcessStorageProductsModel
            {
                DeliveryConatiner = deliveryContainer,
                SelectedDelivery = ParentViewModel.DeliveryProcessModel.Delivery
            });
        }


        void ConfigureEvents()
        {
            _deliveryContainersFetchedToken = BaseClassAggregatedService.Messenger.Subscribe<DeliveryContainersFetched>(d =>
            {
                // A new collection is filled and then assigned whole, so the binding sees one
                // property change instead of one event per added row.
                MvxObservableCollection<DeliveryStorageListRowModel> mappedDeliveryContainers = new ();

                // A null list leaves the current rows untouched, while an empty list clears them.
                if (d.DeliveryContainers != null)
                {
                    // Id takes the storage id, which the lock-change handler matches on. OrderBy
                    // is stable, so rows keep their incoming order within a state. The weight text
                    // is the culture-formatted number and the unit symbol, e.g. 12.5 and kg give
                    // "12.5 kg".
                    List<DeliveryStorageListRowModel> mapped = d.DeliveryContainers.Select(deliveryContainer => new DeliveryStorageListRowModel
                    {
                        Id = deliveryContainer.StorageId,
                        DeliveryId = deliveryContainer.DeliveryId,
                        Name = deliveryContainer.Barcode,
                        IsLocked = deliveryContainer.IsLocked,
                        HasProductWhichWasReceivedMoreOrLowerThanOrdered = deliveryContainer.HasProductWhichWasReceivedMoreOrLowerThanOrdered,
                        DestinationZoneName = deliveryContainer.DestinationZoneName,
                        DestinationZoneId = deliveryContainer.DestinationZoneId,
                        Weight = deliveryContainer.Weight,
                        WeightString = $"{deliveryContainer.Weight} {deliveryContainer.WeightUnitSymbol}",
                        TaskState = deliveryContainer.TaskState
                    }).OrderBy(ds => ds.TaskState).ToList();

                    // Each header goes in front of the first row of its state, found afresh in the
                    // already changed list, so earlier inserts don't misplace later ones:
                    // [Created, Created, InProgress] becomes [header, Created, Created, header,
                    // InProgress].
                    foreach (var mapping in _taskStateHeaderMapping)
                    {
                        int index = mapped.FindIndex(ds => ds.TaskState.Equals(mapping.Key));

                        if (index != -1)
                        {
                            mapped.Insert(index, new DeliveryStorageListRowModel
                            {
                                IsHeader = true,
                                Header = mapping.Value
                            });
                        }
                    }

                    foreach (var m in mapped)
                    {
                        mappedDeliveryContainers.Add(m);
                    }

                    DeliveryContainers = mappedDeliveryContainers;
                }
            });

            // Sets IsLocked on the first row whose Id equals the message's storage id; an unknown
            // storage is ignored and the collection is not replaced.
            _deliveryContainerIsLockedPropertyChangedToken = BaseClassAggregatedService.Messenger.Subscribe<DeliveryStorageIsLockedPropertyChanged>(d =>
            {
                var deliveryStorage = DeliveryContainers.FirstOrDefault(s => s.Id == d.StorageModel.Id);

                if (deliveryStorage != null)
                {
                    deliveryStorage.IsLocked = d.StorageModel.IsLocked;
                }
            });
        }

        /// <summary>
        /// After this, the messenger no longer calls either handler on this instance.
        /// </summary>
        public void Dispose()
        {
            BaseClassAggregatedService.Messenger.UnsubscribeIfNotNull<DeliveryContainersFetched>(_deliveryContainersFetchedToken);
            BaseClassAggregatedService.Messenger.UnsubscribeIfNotNull<DeliveryStorageIsLockedPropertyChanged>(_deliveryContainerIsLockedPropertyChangedToken);

        }
    }
}
