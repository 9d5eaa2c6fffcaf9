/*
 * Runs the screen for a product replenishment task. When the view starts, it asks the server to
 * start the task and closes the screen if that fails. InitModel fills the amount and one-item
 * allowed lists for source and product, can pre-fill the source storage, and picks the destination
 * zones from the cached zones. The Replenish command sends a completion request only when source,
 * destination and product are all chosen, the chosen source matches the task's source, and the
 * amount is positive. When the task finishes, a replenishment-completed message is published
 * carrying the source barcode.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Common.Modules.Warehouse.Zone;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks.TaskCompleted;
using EasyStorage.Mobile.Core.Models.OperatorTasks;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Models.Shared;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskBaseView.ViewModels;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskReplenishmentView;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView;
using MvvmCross.Commands;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskReplenishmentView.ViewModels;

public class OperatorTaskProductReplenishmentViewModel : OperatorTaskBaseViewModel
{
    private int _amount;
    private List<Guid> _allowedProductsIds;
    private List<Guid> _allowedSourceStoragesIds;
    private List<int> _allowedDestinationZonesIds;
    private StorageFullModel _sourceStorage;
    private StorageFullModel _destinationStorage;
    private ProductAutocompleteItemModel _product;
    private ICommand _replenish;

    public OperatorTaskProductReplenishmentViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(
        baseClassAggregatedService)
    {
    }

    public override async Task InitializeView()
    {
        var result = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new StartTaskRequest()
        {
            OperatorTaskId = OperatorTaskRowModel.Id,
            UserId = BaseClassAggregatedService.GlobalStateService.UserData.Id
        });
        // On failure the error code goes to the shared error processing and the screen closes.
        if (!result.Success)
        {
            BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(result.ErrorCode);
            await Close();
        }
    }

    /// <summary>
    /// Reads OperatorTaskRowModel and the global state, so the task model must be set before this
    /// is called.
    /// </summary>
    public void InitModel()
    {
        // The amount starts at the task quantity; ReplenishHandler sends whatever value it holds
        // at confirmation time, as long as it is above zero.
        Amount = OperatorTaskRowModel.Quantity;
        if (OperatorTaskRowModel.SourceStorageId.HasValue)
        {
            AllowedSourceStoragesIds = new List<Guid>() { OperatorTaskRowModel.SourceStorageId.Value };
        }
        if (OperatorTaskRowModel.ProductId.HasValue)
        {
            AllowedProductsIds = new List<Guid>() { OperatorTaskRowModel.ProductId.Value };
        }

        // The source is pre-filled either when the previous task used the same source, or when the
        // task has a source id and the tenant's auto-type setting is on.
        var isForceTypedLocation = OperatorTaskRowModel.SourceStorageId.HasValue
                                   && BaseClassAggregatedService.GlobalStateService.ServerSideTenantSettings
                                       .ReplenishSettings.AutoTypeLocationInReplenishmentTask;
        if (OperatorTaskRowModel.IsPreviousSourceStorageTheSame || isForceTypedLocation)
        {
            // Containers are identified by their own barcode; every other storage type uses the
            // task's location barcode instead.
            if (OperatorTaskRowModel.SourceStorageStorageTypeId == StorageType.Container)
            {
                SourceStorage = new StorageFullModel
                {
                    Barcode = OperatorTaskRowModel.SourceStorageBarcode,
                    Id = OperatorTaskRowModel.SourceStorageId.Value,
                    StorageTypeId = OperatorTaskRowModel.SourceStorageStorageTypeId.Value
                };
            }
            else
            {
                SourceStorage = new StorageFullModel
                {
                    Barcode = OperatorTaskRowModel.SourceStorageLocationBarcode,
                    Id = OperatorTaskRowModel.SourceStorageId.Value,
                    StorageTypeId = OperatorTaskRowModel.SourceStorageStorageTypeId.Value
                };
            }
        }

        // Keeps only cached zones that have an id and whose type is CollectionArea, Stock,
        // Receiving or Display. For example, zones (id 3, Stock), (no id, Stock) and (id 7, any
        // other type) give the list [3].
        AllowedDestinationZonesIds = BaseClassAggregatedService.GlobalStateService.ServerSideZones.Where(z =>
                z.Id.HasValue && (z.ZoneTypeId == ZoneType.CollectionArea || z.ZoneTypeId == ZoneType.Stock || z.ZoneTypeId == ZoneType.Receiving ||
                                  z.ZoneTypeId == ZoneType.Display))
            .Select(a => a.Id.Value)
            .ToList();
    }

    private async Task ReplenishHandler()
    {
        if (SourceStorage != null && DestinationStorage != null && Product != null)
        {
            // A nullable id compared with a Guid is never equal when the task has no source id, so
            // such a task sends nothing. The same holds for an amount of 0 or less.
            if (OperatorTaskRowModel.SourceStorageId == SourceStorage.Id && Amount > 0)
            {
                // The flag is set before the request; the base class's HandleTaskCompleteResponse
                // processes the result.
                TaskIsBeingConfirmed = true;
                var result = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                    .Execute(
                        new CompleteReplenishTaskRequest(
                            new CompleteReplenishTaskRequest.CompleteReplenishmentRequestModel()
                            {
                                UserId = BaseClassAggregatedService.GlobalStateService.UserData.Id,
                                DestinationStorageId = DestinationStorage.Id,
                                SourceStorageId = SourceStorage.Id,
                                ProductId = Product.Id,
                                Quantity = Amount,
                                OperatorTaskId = OperatorTaskRowModel.Id
                            }));

                await HandleTaskCompleteResponse(result);
            }
        }
    }

    /// <summary>
    /// The message is published with OperatorTaskHasBeenCompleted as the type argument, so
    /// subscribers to that base message type receive it. It carries the chosen source barcode, or
    /// null when no source is set.
    /// </summary>
    protected override void RaiseTaskFinishedEvent()
    {
        BaseClassAggregatedService.Messenger.Publish<OperatorTaskHasBeenCompleted>(
            new OperatorTaskReplenishmentHasBeenCompleted(this, SourceStorage?.Barcode));
    }

    public int Amount
    {
        get => _amount;     
        set => SetProperty(ref _amount, value);
    }

    public List<Guid> AllowedProductsIds
    {
        get => _allowedProductsIds;     
        set => SetProperty(ref _allowedProductsIds, value);
    }

    public List<Guid> AllowedSourceStoragesIds
    {
        get => _allowedSourceStoragesIds;     
        set => SetProperty(ref _allowedSourceStoragesIds, value);
    }

    public List<int> AllowedDestinationZonesIds
    {
        get => _allowedDestinationZonesIds;     
        set => SetProperty(ref _allowedDestinationZonesIds, value);
    }

    public StorageFullModel SourceStorage
    {
        get => _sourceStorage;     
        set => SetProperty(ref _sourceStorage, value);
    }

    public StorageFullModel DestinationStorage
    {
        get => _destinationStorage;     
        set => SetProperty(ref _destinationStorage, value);
    }

    public ProductAutocompleteItemModel Product
    {
        get => _product;     
        set => SetProperty(ref _product, value);
    }

    /// <summary>
    /// Each read of this property creates and stores a new MvxAsyncCommand wrapping
    /// ReplenishHandler.
    /// </summary>
    public ICommand Replenish =>
        _replenish = new MvxAsyncCommand(ReplenishHandler);
}
