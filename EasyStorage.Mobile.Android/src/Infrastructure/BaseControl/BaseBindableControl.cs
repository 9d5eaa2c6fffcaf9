/*
 * Base for custom Android views that inflate a layout template bound to a view model taken from
 * the MvvmCross container. The constructor parses attributes, builds the binding context and
 * inflates the template into the control. Attaching to the window wires subscriptions, property
 * watchers and the external two-way watchers, then passes async view and view-model initialization
 * to an executor; detaching removes subscriptions and watchers. Subclasses plug in through empty
 * virtual hooks and must list the view-model properties whose changes raise their own change
 * events. Focus requests go to an inner view when a subclass names one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.Async;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.ValueConverters;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Base;

namespace EasyStorage.Mobile.Android.Infrastructure.BaseControl
{
    public abstract class BaseBindableControl<T> : FrameLayout, IMvxBindingContextOwner where T : BaseViewModel
    {
        private readonly ILoggerServiceBase _loggerService;
        private readonly int _templateId;
        
        public IMvxBindingContext BindingContext { get; set; }

        /// <summary>
        /// Null while no binding context exists; the cast gives null for a missing context.
        /// </summary>
        protected T ViewModel => (T?)BindingContext?.DataContext;

        protected View Content { get; set; }

        protected BaseBindableControl(Context context, IAttributeSet attrs, int templateId) : base(context, attrs)
        {
            _templateId = templateId;
            
            // Runs before the logger is created, so ParseAttributes and inflation must not use
            // _loggerService.
            SetViewModelAndConfigureControls(context, attrs);

            _loggerService = ServiceLocator.CreateLoggerService<T>();
        }

        private void SetViewModelAndConfigureControls(Context context, IAttributeSet attrs)
        {
            if (Context is not null)
            {
                ParseAttributes(context, attrs);

                // The cast requires the control's context to implement IMvxLayoutInflaterHolder;
                // otherwise it throws.
                var bindingContext = new MvxAndroidBindingContext(Context, (IMvxLayoutInflaterHolder)Context!);
                BindingContext = bindingContext;
                // The view model is resolved from the container when the control is built, before
                // the template is inflated, so bindings see it at once.
                BindingContext!.DataContext = Mvx.IoCProvider!.Resolve<T>();
                // Inflates the template with this control as parent; Content holds the result.
                Content = bindingContext.BindingInflate(_templateId, this);
            }
        }

        protected virtual void ParseAttributes(Context context, IAttributeSet? attrs)
        {
        }

        /// <summary>
        /// Sealed so subclasses find child views in FindAndConfigureControls, which runs once the
        /// layout's children exist.
        /// </summary>
        protected sealed override void OnFinishInflate()
        {
            base.OnFinishInflate();

            FindAndConfigureControls();
        }

        protected virtual void FindAndConfigureControls()
        {
        }

        protected sealed override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            // The control's subscriptions are set up before the view model's, and all watchers
            // only after ConfigurePropertyChanged.
            ConfigureSubscriptions();

            if (ViewModel != null)
            {
                ViewModel.ConfigureSubscriptions();
                ViewModel.ConfigurePropertyChanged();
                ViewModel.PropertyChanged += OnPropertyChangedObsoleteInFuture;
            }
            
            SetupPropertyWatchers();
            
            if (ViewModel != null)
            {
                ViewModel.SetupPropertyWatchers();
            }

            WatchExternalPropertyChangeBindings();

            // This override cannot await, so initialization is handed to the executor together
            // with the logger.
            var onAttachedToWindow = new AsyncDependentExecutor(_loggerService, OnAttachedToWindowInternalAsync);
            onAttachedToWindow.RunSequentially();
        }

        protected virtual void ConfigureSubscriptions()
        {
        }

        protected virtual void SetupPropertyWatchers()
        {
        }

        private void WatchExternalPropertyChangeBindings()
        {
            var externalBindings = ConfigureExternalPropertyChangedBindings();

            // When the named view-model property changes, the handler returned by the getter is
            // raised with this control as sender. The getter is called at change time, so
            // subscribers added later are still reached.
            foreach (var (propertyNameToWatch, propertyChangedEventHandlerGetFunc, deep) in externalBindings)
            {
                ViewModel.WatchProperty(propertyNameToWatch, () =>
                {
                    var propertyChanged = propertyChangedEventHandlerGetFunc?.Invoke();
                    propertyChanged?.Invoke(this, EventArgs.Empty);
                }, deep);
            }
        }

        private async Task OnAttachedToWindowInternalAsync()
        {
            await InitializeView();
            // Control initialization finishes first, then the view model's, then its older
            // initializer with false.
            await ViewModel.InitializeView();
            await ViewModel.InitializeViewObsoleteInFuture(false);
        }

        protected virtual Task InitializeView()
        {
            return Task.CompletedTask;
        }

        protected sealed override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();

            // Reverses the attach steps; removing the PropertyChanged handler stops a detached
            // control from receiving changes.
            DisposeSubscriptions();

            if (ViewModel != null)
            {
                ViewModel.DisposePropertyChanged();
                ViewModel.PropertyChanged -= OnPropertyChangedObsoleteInFuture;
                ViewModel.DisposeSubscriptions();
                ViewModel.RemoveWatchPropertyHandlers();
            }
        }

        protected virtual void OnPropertyChangedObsoleteInFuture(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        protected virtual void DisposeSubscriptions()
        {
        }

        public sealed override bool RequestFocus(FocusSearchDirection direction, Rect? previouslyFocusedRect)
        {
            // The base result is dropped: the inner view's result is returned, or true when no
            // inner view is named.
            base.RequestFocus(direction, previouslyFocusedRect);
            var viewToFocus = GetViewToFocusWhenFocusRequested();

            return viewToFocus == null || viewToFocus.RequestFocus(direction, previouslyFocusedRect);
        }

        public sealed override void ClearFocus()
        {
            var viewToFocus = GetViewToFocusWhenFocusRequested();

            // Clears focus on the inner view instead of the frame when a subclass names one.
            if (viewToFocus != null)
            {
                viewToFocus.ClearFocus();
            }
            else
            {
                base.ClearFocus();
            }
        }

        protected virtual View GetViewToFocusWhenFocusRequested()
        {
            return null;
        }

        protected abstract List<TwoWayBindingPropertyChangedConfigurationModel> ConfigureExternalPropertyChangedBindings();
        
        /// <summary>
        /// Deep is passed through to WatchProperty and defaults to false.
        /// </summary>
        protected record TwoWayBindingPropertyChangedConfigurationModel(string PropertyNameToWatchOnViewModel,
            Func<EventHandler>? PropertyChangedEventHandlerGetFunc, bool Deep = false);
    }
}
