using System;
using System.ComponentModel;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.Async;
using MvvmCross;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;

public abstract class BaseViewModel : MvxViewModel
{
    private bool _formValidatorIsFormValid;

    private bool _formValidatorAutomaticFormSubmission;

    public Watcher Watcher { get; set; }

    public IBaseClassAggregatedService BaseClassAggregatedService { get; }

    protected BaseViewModel(IBaseClassAggregatedService baseClassAggregatedService)
    {
        BaseClassAggregatedService = baseClassAggregatedService;
        Watcher = new Watcher(this);
    }

    public sealed override void Prepare()
    {
        base.Prepare();

        PrepareViewModel();
    }

    public virtual void PrepareViewModel()
    {
    }

    public sealed override async Task Initialize()
    {
        await base.Initialize();
        await InitializeViewModelObsoleteInFuture();
    }

    public virtual Task InitializeViewModelObsoleteInFuture()
    {
        return Task.CompletedTask;
    }

    public sealed override void ViewAppeared()
    {
        base.ViewAppeared();
        var executor = new AsyncDependentExecutor(BaseClassAggregatedService.LoggerService, OnViewAppearedInternalAsync);
        executor.RunSequentially();
    }

    private async Task OnViewAppearedInternalAsync()
    {
        await ViewAppearedObsoleteInFuture();
    }

    public virtual Task ViewAppearedObsoleteInFuture()
    {
        return Task.CompletedTask;
    }

    public sealed override void ViewDisappeared()
    {
        base.ViewDisappeared();
        IsClosing = false;
    }

    public virtual void ConfigureSubscriptionsObsoleteInFuture(bool isAlreadyInitialized)
    {
    }

    public virtual void ConfigureSubscriptions()
    {
    }

    public virtual void DisposeSubscriptions()
    {
    }

    public virtual void ConfigureGlobalSubscriptions()
    {
    }

    public virtual void DisposeGlobalSubscriptions()
    {
    }

    public virtual void SetupPropertyWatchers()
    {
    }

    public virtual Task InitializeView()
    {
        return Task.CompletedTask;
    }

    public virtual Task InitializeViewObsoleteInFuture(bool isAlreadyInitialized)
    {
        return Task.CompletedTask;
    }

    protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
    }

    protected virtual async Task Close()
    {
        await BaseClassAggregatedService.NavigationService.Close(this);
    }

    public bool IsClosing { get; protected set; }

    public bool IsAlreadyInitialized { get; set; }

    public Action InitView { get; set; }

    public bool FormValidatorIsFormValid
    {
        get => _formValidatorIsFormValid;
        set => SetProperty(ref _formValidatorIsFormValid, value);
    }

    public bool FormValidatorAutomaticFormSubmission
    {
        get => _formValidatorAutomaticFormSubmission;
        set => SetProperty(ref _formValidatorAutomaticFormSubmission, value);
    }

    public Task ShowViewModel<T>() where T : BaseViewModel => BaseClassAggregatedService.NavigationService.Navigate<T>();

    public Task ShowViewModel<T, TK>(TK param) where T : BaseViewModel<TK> => BaseClassAggregatedService.NavigationService.Navigate<T, TK>(param);

    public Task ShowViewModel<T, TK, TKr>(TK param, Action<TKr> actionOnClose = null) where T : BaseViewModel<TK, TKr>
    {
        var viewModel = BaseClassAggregatedService.DependencyService.Resolve<T>();
        viewModel.OnCloseWithResult = actionOnClose;
        return BaseClassAggregatedService.NavigationService.Navigate(viewModel, param);
    }


    public void HideKeyboard()
    {
        BaseClassAggregatedService.KeyboardService.HideKeyboard();
    }

    public void WatchProperty(string propertyName, Action action, bool deep = false, bool firstInvoke = true)
    {
        Watcher.WatchProperty(propertyName, action, deep, firstInvoke);
    }

    public void WatchProperty(string propertyName, Func<Task> action, bool deep = false, bool firstInvoke = true)
    {
        Watcher.WatchProperty(propertyName, action, deep, firstInvoke).LogExceptionIfAny(ServiceLocator.ServiceLocator.LoggerServiceFactory);
    }

    public void WatchProperty(MvxViewModel model, string propertyName, Func<Task> action, bool deep = false,
        bool callOnAttachedIfSourceIsMvxViewModel = true, bool watchExactMvxObservableCollection = true)
    {
        Watcher.WatchProperty(model, propertyName, action, deep, callOnAttachedIfSourceIsMvxViewModel, watchExactMvxObservableCollection)
            .LogExceptionIfAny(ServiceLocator.ServiceLocator.LoggerServiceFactory);
    }

    protected void WatchProperty(MvxViewModel model, string propertyName, Action action, bool deep = false,
        bool callOnAttachedIfSourceIsMvxViewModel = true, bool watchExactMvxObservableCollection = true)
    {
        Watcher.WatchProperty(model, propertyName, action, deep, callOnAttachedIfSourceIsMvxViewModel, watchExactMvxObservableCollection);
    }

    public void RemoveWatchPropertyHandlers()
    {
        Watcher.RemoveWatchPropertyHandlers();
    }

    protected async Task ShowViewModelAndRemoveHistory<T>() where T : BaseViewModel
    {
        await BaseClassAggregatedService.ViewHistoryService.ClearHistory();
        await ShowViewModel<T>();
    }

    public void ConfigurePropertyChangedObsoleteInFuture(bool isAlreadyInitialized)
    {
        PropertyChanged += OnPropertyChanged;
    }

    public void ConfigurePropertyChanged()
    {
        PropertyChanged += OnPropertyChanged;
    }

    public void DisposePropertyChanged()
    {
        PropertyChanged -= OnPropertyChanged;
    }

    public IFormValidator FormFocusAndValidationManager { get; set; }

    public async Task Validate()
    {
        if (FormFocusAndValidationManager is not null)
        {
            await FormFocusAndValidationManager.Validate();
        }
    }

    object _view;

    public void SetView(object view)
    {
        _view = view;
    }

    public T GetView<T>() where T : class
    {
        return _view is T v ? v : null;
    }

    public interface IFormValidator
    {
        Task Validate();
        System.Collections.Generic.HashSet<string> FormViewModelPropertyNames { get; }
    }
}
