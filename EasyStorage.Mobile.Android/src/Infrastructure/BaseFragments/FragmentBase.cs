/*
 * Base for MvvmCross fragments that drives the view model through the fragment lifecycle, using
 * sealed overrides and virtual hooks. Creation sets up global subscriptions, the optional menu and
 * the view. Start wires subscriptions and property watchers and runs async initialization, unless
 * an authenticated user is required and the user data is invalid. Resume runs the older
 * initialization and validation chained after the start work, then marks the view model
 * initialized. Stop removes subscriptions unless the view model is closing, and destroy removes
 * the global ones. Helpers show child fragments linked to this view model, set the action bar
 * title and revalidate the form on demand.
 */
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Android.Infrastructure.Menu;
using EasyStorage.Mobile.Core.Infrastructure.Async;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace EasyStorage.Mobile.Android.Infrastructure.BaseFragments
{
    public abstract class FragmentBase<T> : MvxFragment<T>, IViewPagerFragmentVisibility where T : BaseViewModel
    {
        private readonly ILoggerService<T> _loggerService = ServiceLocator.CreateLoggerService<T>();
        /// <summary>
        /// Kept so OnResume can chain its work after the start initialization.
        /// </summary>
        private AsyncDependentExecutor _onStart;

        /// <summary>
        /// When true, OnStart stops early unless the user data is valid.
        /// </summary>
        protected virtual bool RequiresAuthenticatedUser => true;

        /// <summary>
        /// Return null to keep the view built by the base class.
        /// </summary>
        protected abstract View InflateAndSetTitle();

        public sealed override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ViewModel?.ConfigureGlobalSubscriptions();
        }

        public sealed override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var baseView = base.OnCreateView(inflater, container, savedInstanceState);

            var menuConfiguration = ConfigureEasyStorageMenu();
            // A menu is added only when a subclass returns a configuration, and it is tied to
            // ViewLifecycleOwner.
            if (menuConfiguration != null)
            {
                EasyStorageMenuProviderExtensions.AddEasyStorageMenu(Activity, ViewLifecycleOwner,
                    new EasyStorageMenuProvider(menuConfiguration));
            }

            var inflatedView = InflateAndSetTitle();

            return inflatedView ?? baseView;
        }

        protected virtual EasyStorageMenuConfiguration ConfigureEasyStorageMenu()
        {
            return null;
        }

        public sealed override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            FindAndConfigureControls();
            // Runs after the common controls; savedInstanceState is null on a first creation.
            FindAndConfigureDeviceSpecificControls(savedInstanceState);
        }

        protected virtual void FindAndConfigureControls()
        {
        }

        protected virtual void FindAndConfigureDeviceSpecificControls(Bundle savedInstanceState)
        {
        }

        public sealed override void OnViewStateRestored(Bundle savedInstanceState)
        {
            base.OnViewStateRestored(savedInstanceState);
        }

        public sealed override void OnStart()
        {
            // The only start hook that runs before base.OnStart.
            OnStartRefactorInFutureBeforeBaseCall();

            base.OnStart();

            // Invalid user data skips every later start step, including SetView and async
            // initialization; a null view model does not stop them.
            if (StopLifecycleExecution())
            {
                return;
            }

            ViewModel?.SetView(this);

            InitializeChildViewsObsoleteInFuture();

            ConfigureSubscriptions();

            if (ViewModel != null)
            {
                ViewModel.ConfigureSubscriptions();
                ViewModel.ConfigurePropertyChanged();
            }

            SetupPropertyWatchers();

            if (ViewModel != null)
            {
                ViewModel.SetupPropertyWatchers();
            }

            // Stored so OnResume's executor can depend on it; it is not replaced when OnStart
            // returned early.
            _onStart = new AsyncDependentExecutor(_loggerService, OnStartInternalAsync);
            _onStart.RunSequentially();
        }

        protected virtual void OnStartRefactorInFutureBeforeBaseCall()
        {
        }

        protected virtual void InitializeChildViewsObsoleteInFuture()
        {
        }

        protected virtual void ConfigureSubscriptions()
        {
        }

        protected virtual void SetupPropertyWatchers()
        {
        }

        private bool StopLifecycleExecution()
        {
            if (RequiresAuthenticatedUser)
            {
                var viewModel = ViewModel;
                if (viewModel == null)
                {
                    // Without a view model the user cannot be checked, so start proceeds.
                    return false;
                }

                // Stops when the global user data is not valid.
                return !viewModel.BaseClassAggregatedService.GlobalStateService.UserData.IsValid;
            }

            return false;
        }

        private async Task OnStartInternalAsync()
        {
            await InitializeView();

            if (ViewModel != null)
            {
                await ViewModel.InitializeView();
            }

            // The validator is configured only after both view and view-model initialization have
            // finished.
            ConfigureValidator();
        }

        protected virtual Task InitializeView()
        {
            return Task.CompletedTask;
        }

        protected virtual void ConfigureValidator()
        {
        }

        public sealed override void OnResume()
        {
            base.OnResume();

            OnResumeRefactorInFuture();

            // A closing view model skips resume work. The hooks receive IsAlreadyInitialized,
            // which becomes true once a resume has completed.
            var isOpen = ViewModel != null && !ViewModel.IsClosing;
            if (isOpen)
            {
                ConfigureSubscriptionsObsoleteInFuture(ViewModel.IsAlreadyInitialized);
                ViewModel.ConfigurePropertyChangedObsoleteInFuture(ViewModel.IsAlreadyInitialized);
                ViewModel.ConfigureSubscriptionsObsoleteInFuture(ViewModel.IsAlreadyInitialized);

                // Passing _onStart makes the resume work wait for the start work.
                var onResume = new AsyncDependentExecutor(_loggerService, _onStart, OnResumeInternalAsync);
                onResume.RunSequentially();
            }
        }

        protected virtual void OnResumeRefactorInFuture()
        {
        }

        protected virtual void ConfigureSubscriptionsObsoleteInFuture(bool isAlreadyInitialized)
        {
        }

        private async Task OnResumeInternalAsync()
        {
            if (ViewModel != null)
            {
                await InitializeViewObsoleteInFuture(ViewModel.IsAlreadyInitialized);
                await ViewModel.InitializeViewObsoleteInFuture(ViewModel.IsAlreadyInitialized);
                await ViewModel.Validate();
                // Set after validation, so later resumes pass true to the hooks.
                ViewModel.IsAlreadyInitialized = true;
            }
        }

        protected virtual Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
        {
            return Task.CompletedTask;
        }

        public sealed override void OnPause()
        {
            base.OnPause();
        }

        public sealed override void OnStop()
        {
            // Teardown is skipped while the view model is closing, but OnStopRefactorInFuture and
            // base.OnStop still run.
            if (ViewModel == null || !ViewModel.IsClosing)
            {
                DisposeSubscriptions();

                if (ViewModel != null)
                {
                    ViewModel.DisposePropertyChanged();
                    ViewModel.DisposeSubscriptions();
                    ViewModel.RemoveWatchPropertyHandlers();
                }
            }

            OnStopRefactorInFuture();

            base.OnStop();
        }

        protected virtual void DisposeSubscriptions()
        {
        }

        protected virtual void OnStopRefactorInFuture()
        {
        }

        public sealed override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        public sealed override void OnDestroyView()
        {
            OnDestroyViewObsoleteInFuture();

            base.OnDestroyView();
        }

        protected virtual void OnDestroyViewObsoleteInFuture()
        {
        }

        public sealed override void OnDestroy()
        {
            // Removes the global subscriptions made in OnCreate, pairing creation with
            // destruction.
            ViewModel?.DisposeGlobalSubscriptions();

            CleanupEventHandlers();

            base.OnDestroy();
        }

        protected virtual void CleanupEventHandlers()
        {
        }

        protected async Task ShowChildFragment<TFragmentViewModel>(Bundle bundle)
            where TFragmentViewModel : BaseViewModel, IChildBaseViewModel<T>
        {
            // A null bundle means a fresh start: resolve the child view model, link its parent and
            // navigate to it. Otherwise Android has restored the child fragments, so only their
            // parent links are set again.
            if (bundle == null)
            {
                var childViewModel = ServiceLocator.Resolve<TFragmentViewModel>();
                childViewModel.ParentViewModel = ViewModel;

                await ViewModel.BaseClassAggregatedService.NavigationService.Navigate<TFragmentViewModel>(childViewModel);
            }
            else
            {
                foreach (var fragment in ChildFragmentManager.Fragments)
                {
                    TrySetParentViewModel(fragment);
                }
            }
        }

        private void TrySetParentViewModel(object result)
        {
            // Fragments whose view model is not a child of this view model type are left
            // unchanged.
            if (result is MvxFragment fragment && fragment.ViewModel is IChildBaseViewModel<T> childViewModel)
            {
                childViewModel.ParentViewModel = ViewModel;
            }
        }

        protected void SetTitle(int titleResourceId)
        {
            // The title is set only when the host is an MvxActivity with an action bar.
            if (Activity is MvxActivity activity)
            {
                activity.SupportActionBar?.SetTitle(titleResourceId);
            }
        }

        protected void SetTitle(string title)
        {
            if (Activity is MvxActivity activity && activity.SupportActionBar != null)
            {
                activity.SupportActionBar.Title = title;
            }
        }

        public void FragmentVisible()
        {
            // Nothing is validated when the view model or its manager is null.
            ViewModel?.FormFocusAndValidationManager?.Validate();
        }
    }
}
