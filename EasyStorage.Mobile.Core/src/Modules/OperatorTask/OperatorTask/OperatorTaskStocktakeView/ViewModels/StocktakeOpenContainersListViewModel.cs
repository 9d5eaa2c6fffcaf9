/*
 * Loads the containers at the parent's provided location from the mobile API one page at a time,
 * narrowed by Filter, into a bindable list, and publishes a message when the user picks one.
 * GetContainersOnLocation lets only one fetch run at a time: a lock-guarded flag makes overlapping
 * calls return at once. With replace set, the list and page counter are reset on the UI thread
 * before the request; without it, new results are appended. SetContainersOnLocation applies each
 * page on the UI thread, advances the page counter and then clears the flag.
 */
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Command;
using EasyStorage.Mobile.Core.Infrastructure.Shared;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView.Models;
using EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView.ViewModels
{
    public class StocktakeOpenContainersListViewModel : ChildBaseViewModel<StocktakeOpenViewModel, StocktakeOpenModel>
    {
        /// <summary>
        /// The lock is static, so every instance of this view model shares it, but each instance
        /// has its own fetching flag.
        /// </summary>
        private static readonly object Lock = new();

        private MvxObservableCollection<ContainerOnLocation> _containersOnLocation = new();
        private bool _fetchingContainers;
        private IMvxCommand<ContainerOnLocation> _selectContainer;
        private int _fetchedPages;
        private string _filter;

        public StocktakeOpenContainersListViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(baseClassAggregatedService)
        {
        }

        public override async Task InitializeView()
        {
            if (ParentViewModel.StocktakeOpenModel.StocktakeOpenProvidedLocationId.HasValue)
            {
                // Without a location nothing is loaded here, and the list keeps its initial empty
                // collection.
                await GetContainersOnLocation(true);
            }
        }

        public async Task GetContainersOnLocation(bool replace)
        {
            lock (Lock)
            {
                // A call that arrives while another fetch is running is dropped, not queued, so a
                // scroll-triggered append made during a load does nothing.
                if (_fetchingContainers)
                {
                    return;
                }

                _fetchingContainers = true;
            }

            if (replace)
            {
                await BaseClassAggregatedService.MainThreadSafeDispatcher.RunOnUIThreadAsync(() =>
                {
                    FetchedPages = 0;
                    ContainersOnLocation = new();
                    return Task.CompletedTask;
                });
            }

            // With no location the result is an empty list; under replace this clears the list,
            // and when appending it leaves the list and page count as they were.
            if (!ParentViewModel.StocktakeOpenModel.StocktakeOpenProvidedLocationId.HasValue)
            {
                await SetContainersOnLocation(new(), replace);

                lock (Lock)
                {
                    _fetchingContainers = false;
                }
                return;
            }

            // The offset is pages already fetched times page size, so with a page size of 20 and
            // two pages fetched the request asks for 20 items starting at 40.
            HttpResult<GetContainersOnLocationResponse> result = await BaseClassAggregatedService.HttpApiClientFactory.GetMobileApiAuthorizedClient().Execute(new GetContainersOnLocationRequest(ParentViewModel.StocktakeOpenModel.StocktakeOpenProvidedLocationId.Value, Filter, FetchedPages * PageSize, PageSize));
            if (result.Success && result.ResponseData != null)
            {
                await SetContainersOnLocation(result.ResponseData.ContainersOnLocation.Select(c => new ContainerOnLocation
                {
                    Id = c.Id,
                    Barcode = c.Barcode,
                }).ToList(), replace);
            }
            else
            {
                // On a failed or empty response the list is left untouched and only the flag is
                // cleared, so a later call can retry the same page.
                lock (Lock)
                {
                    _fetchingContainers = false;
                }
            }
        }

        private async Task SetContainersOnLocation(List<ContainerOnLocation> containers, bool replace)
        {
            await BaseClassAggregatedService.MainThreadSafeDispatcher.RunOnUIThreadAsync(() =>
            {
                var containersList = new MvxObservableCollection<ContainerOnLocation>(containers);
                if (replace)
                {
                    FetchedPages = 0;
                    ContainersOnLocation = containersList;
                }
                else
                {
                    if (containersList.Any())
                    {
                        ContainersOnLocation.AddRange(containersList);
                    }
                }

                // An empty page does not advance the counter, so the next append asks for the same
                // offset again.
                if (containersList.Any())
                {
                    FetchedPages++;
                }

                // The flag is cleared inside the UI callback, after the list has changed, so the
                // next fetch always computes its offset from the updated page count.
                lock (Lock)
                {
                    _fetchingContainers = false;
                }

                return Task.CompletedTask;
            });
        }

        private void SelectContainerHandler(ContainerOnLocation container)
        {
            BaseClassAggregatedService.Messenger.Publish(new StocktakeContainerSelected(this, container));
        }

        public MvxObservableCollection<ContainerOnLocation> ContainersOnLocation
        {
            get => _containersOnLocation;
            set => SetProperty(ref _containersOnLocation, value);
        }

        public IMvxCommand<ContainerOnLocation> SelectContainer => _selectContainer ??= new NonParallelCommand<ContainerOnLocation>(SelectContainerHandler);

        public int PageSize => BaseClassAggregatedService.PagingOptions.Value.DefaultDataPageSize;
        private int FetchedPages
        {
            get => _fetchedPages;
            set => SetProperty(ref _fetchedPages, value);
        }

        public string Filter
        {
            get => _filter;
            set => SetProperty(ref _filter, value);
        }
    }

    /// <summary>
    /// The string form of an item is its barcode.
    /// </summary>
    public class ContainerOnLocation
    {
        public override string ToString()
        {
            return Barcode;
        }

        public Guid Id { get; set; }
        public string Barcode { get; set; }
    }
}
