/*
 * Runs the screen for a putaway operator task. When the screen is prepared, it copies the task's
 * source and destination storage ids into one-item allowed lists. When the view starts, it asks
 * the server to start the task and closes the screen if that fails. Scanning a source storage
 * raises an event and, for product moves, builds a localized product detail line. Setting a
 * non-null destination storage runs the Move command right away, which sends a completion request
 * once both storages are chosen. Skipping the task asks the server to recreate the putaway and
 * announces the new task group before the base skip handling runs.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Windows.Input;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Modules.Warehouse.Storage;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks;
using EasyStorage.Mobile.Core.Models.Messenger.OperatorTasks.TaskCompleted;
using EasyStorage.Mobile.Core.Models.OperatorTasks;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskBaseView.ViewModels;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskBaseView;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPutAwayView;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView;
using MvvmCross.Commands;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskPutawayView.ViewModels;

public class OperatorTaskPutawayViewModel : OperatorTaskBaseViewModel
{
    private bool _moveProduct;

    private StorageFullModel _destinationStorage;

    private StorageFullModel _sourceStorage;

    private string _productDetails;
    private List<Guid> _sourceAllowedStorageIds;
    private List<Guid> _destinatnionAllowedStorageIds;
    private string _destinationLocationCode;
    private ICommand _move;

    public OperatorTaskPutawayViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService) { }
   
    /// <summary>
    /// The base call runs first; everything after it reads OperatorTaskRowModel instead of the task
    /// argument.
    /// </summary>
    protected override void PrepareViewModel(OperatorTaskListRowModel task)
    {
        base.PrepareViewModel(task);
        
        // True only when the task carries a product id; the SourceStorage setter builds
        // ProductDetails only while this is true.
        MoveProduct = OperatorTaskRowModel.ProductId.HasValue;
        // Each allowed list holds just the single id taken from the task. When the task has no id,
        // the list keeps its current value, which is null on a new instance.
        if (OperatorTaskRowModel?.SourceStorageId != null)
        {
            SourceAllowedStorageIds = new() { (Guid)OperatorTaskRowModel.SourceStorageId };
        }

        if (OperatorTaskRowModel?.DestinationStorageId != null)
        {
            DestinationAllowedStorageIds = new() { (Guid)OperatorTaskRowModel.DestinationStorageId };
        }

        // The destination barcode is shown as a location code only for Location storages; for
        // other storage types DestinationLocationCode is left unset.
        if (OperatorTaskRowModel.DestinationStorageStorageTypeId == StorageType.Location)
        {
            DestinationLocationCode = OperatorTaskRowModel.DestinationStorageBarcode;
        }
    }

    public override async Task InitializeView()
    {
       
        // Sends a StartTaskRequest for this task and the logged-in user's id.
        var result = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new StartTaskRequest()
        {
            OperatorTaskId = OperatorTaskRowModel.Id,
            UserId = BaseClassAggregatedService.GlobalStateService.UserData.Id
        });
        // On failure the error code goes to the shared error processing and the screen closes; on
        // success nothing else happens here.
        if (!result.Success)
        {
            BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(result.ErrorCode);
            await Close();
        }
        
    }
    
    /// <summary>
    /// The user is told a new location is being searched for before the recreate request is sent.
    /// The base skip handling below runs whether or not the recreation succeeded.
    /// </summary>
    protected override async Task OnSuccessfullyTaskSkipped(SkipTaskResponse skipTaskResponse)
    {
        BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("putaway_task_searching_new_location"));
        var response = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
            .Execute(new ReCreatePutAwayTaskRequest(OperatorTaskRowModel.Id));
        if (response.Success)
        {
            BaseClassAggregatedService.NotificationService.Notify(BaseClassAggregatedService.LocalizationService.GetString("putaway_task_has_been_recreated"));
            // The message carries the id of the recreated task group so that a subscriber can
            // start it.
            BaseClassAggregatedService.Messenger.Publish(new OperatorTaskGroupHasBeenCreatedAndShouldBeStarted(this, response.ResponseData.ReCreatedOperatorTaskGroupId));
        }
        else
        {
            BaseClassAggregatedService.ApiErrorProcessingService.ProcessErrorResponse(response.ErrorCode);    
        }
        
        await base.OnSuccessfullyTaskSkipped(skipTaskResponse);
    }

    /// <summary>
    /// Sends nothing until both a source and a destination storage are chosen, which is why the
    /// destination setter can run it early. The request uses the scanned destination storage id but
    /// the task's own source id, not the scanned SourceStorage. A task without a destination id or
    /// a source id returns with no request.
    /// </summary>
    public async Task MoveHandler()
    {
        if (SourceStorage != null && DestinationStorage != null)
        {
            if (!OperatorTaskRowModel.DestinationStorageId.HasValue)
            {
                return;
            }

            if (OperatorTaskRowModel.SourceStorageId.HasValue)
            {
                // The flag is set before the request is awaited; HandleTaskCompleteResponse from
                // the base class then processes the server's answer.
                TaskIsBeingConfirmed = true;
                var response = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient()
                    .Execute(
                        new CompletePutAwayTaskRequest(
                            new CompletePutAwayTaskRequest.PutawayTaskCompletionModel()
                            {
                                UserId = BaseClassAggregatedService.GlobalStateService.UserData.Id,
                                DestinationStorageId = DestinationStorage.Id,
                                SourceStorageId = OperatorTaskRowModel.SourceStorageId.Value,
                                OperatorTaskId = OperatorTaskRowModel.Id,
                                ProductId = OperatorTaskRowModel.ProductId,
                                Quantity = OperatorTaskRowModel.Quantity
                            }));
                
                await HandleTaskCompleteResponse(response);
            }
        }
    }

    /// <summary>
    /// Raised by the SourceStorage setter on every non-null assignment, whether or not the value
    /// changed.
    /// </summary>
    public event EventHandler SourceStorageHasBeeFoundFound;

    private void RaiseSourceStorageHasBeenFound()
    {
        SourceStorageHasBeeFoundFound?.Invoke(this, EventArgs.Empty);
    }

    public bool MoveProduct
    {
        get => _moveProduct;     
        set => SetProperty(ref _moveProduct, value);
    }

    public StorageFullModel DestinationStorage
    {
        get => _destinationStorage;     
        set
        {
            // SetProperty's result is ignored, so Move runs on every non-null assignment, even a
            // repeat of the same storage. If the destination is set while SourceStorage is still
            // null, MoveHandler returns without sending anything.
            SetProperty(ref _destinationStorage, value);
            if (value != null)
            {
                Move.Execute(null);
            }
        }
    }

    public StorageFullModel SourceStorage
    {
        get => _sourceStorage;
        set
        {
            SetProperty(ref _sourceStorage, value);
            if (value != null)
            {
                RaiseSourceStorageHasBeenFound();
            }
            // The localized template has its %product%, %quantity% and %pieces% tokens replaced;
            // for example, a quantity of 5 puts "5" in place of %quantity%. Clearing the source
            // resets the text to empty.
            if (MoveProduct)
            {
                ProductDetails = value != null
                    ? BaseClassAggregatedService.LocalizationService.GetString("operator_task_putaway_product_details")
                        .Replace("%product%", OperatorTaskRowModel.ProductDisplayName)
                        .Replace("%quantity%", OperatorTaskRowModel.Quantity.ToString())
                        .Replace("%pieces%", BaseClassAggregatedService.LocalizationService.GetString("global_pieces"))
                    : string.Empty;
            }
        }
    }

    public string ProductDetails
    {
        get => _productDetails;     
        set => SetProperty(ref _productDetails, value);
    }

    public List<Guid> SourceAllowedStorageIds
    {
        get => _sourceAllowedStorageIds;     
        set => SetProperty(ref _sourceAllowedStorageIds, value);
    }

    public List<Guid> DestinationAllowedStorageIds
    {
        get => _destinatnionAllowedStorageIds;     
        set => SetProperty(ref _destinatnionAllowedStorageIds, value);
    }

    public string DestinationLocationCode
    {
        get => _destinationLocationCode;     
        set => SetProperty(ref _destinationLocationCode, value);
    }

    /// <summary>
    /// The command is created on first read and the same instance is reused afterwards.
    /// </summary>
    public ICommand Move => _move ??= new MvxAsyncCommand(MoveHandler);
}
