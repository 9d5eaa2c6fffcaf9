/*
 * Handles the screen shown while server data is not ready. On start it shows a connection error
 * text and a retry button. Once the global state reports that server data is initialized, it opens
 * the login view and clears navigation history. Retry reruns shared data initialization and then
 * checks that flag again.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Command;
using EasyStorage.Mobile.Core.Infrastructure.Shared;
using EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.ViewModels;
using System.Windows.Input;

namespace EasyStorage.Mobile.Core.Modules.Other.ConnectToServerView.ViewModels
{
    public class ConnectToServerViewModel : BaseViewModel
    {
        private readonly SharedDataService _sharedDataService;
        private string _loadingText;
        private bool _showRetryButton;
        private ICommand _retry;

        public ConnectToServerViewModel(IBaseClassAggregatedService baseClassAggregatedService, SharedDataService sharedDataService) : base(baseClassAggregatedService)
        {
            _sharedDataService = sharedDataService;
        }

        public override async Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {
            await InitializeData();
        }

        public async Task InitializeData()
        {
            // The error text and retry button are set before the check, so they are already in
            // place on the path where navigation does not happen.
            ShowRetryButton = true;

            LoadingText = BaseClassAggregatedService.LocalizationService.GetString("connect_to_server_connectionError");

            if (!BaseClassAggregatedService.GlobalStateService.IsDataFromServerInitialized)
            {
                ShowRetryButton = true;
                LoadingText = BaseClassAggregatedService.LocalizationService.GetString("connect_to_server_connectionError");
            }

            if (BaseClassAggregatedService.GlobalStateService.IsDataFromServerInitialized)
            {
                // Removing history stops back navigation from returning to this screen after login
                // opens.
                await ShowViewModelAndRemoveHistory<LoginViewModel>();
            }
        }

        public async Task RetryClicked()
        {
            // If initialization still leaves server data uninitialized, the screen stays as it is
            // and can be retried again.
            await _sharedDataService.InitializeAsync(false, true);

            if (BaseClassAggregatedService.GlobalStateService.IsDataFromServerInitialized)
            {
                await ShowViewModelAndRemoveHistory<LoginViewModel>();
            }
        }

        public string LoadingText
        {
            get => _loadingText;
            set => SetProperty(ref _loadingText, value);
        }

        public bool ShowRetryButton
        {
            get => _showRetryButton;
            set => SetProperty(ref _showRetryButton, value);
        }

        /// <summary>
        /// The async command is created on first access and reused afterwards.
        /// </summary>
        public ICommand Retry => _retry ??= new MvvmCross.Commands.MvxAsyncCommand(RetryClicked);
    }
}
