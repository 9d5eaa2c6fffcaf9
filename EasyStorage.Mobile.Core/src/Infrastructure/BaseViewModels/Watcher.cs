/*
 * Lets a view model run callbacks when one of its properties changes, when the collection held by
 * that property changes, and, in deep mode, when an item inside that collection raises
 * PropertyChanged. Each WatchProperty call hooks PropertyChanged on the model and, through the
 * factory, attaches the action to a handler stored per property name. When the property is later
 * assigned a different collection, ReWatchCollection moves the stored actions onto a handler for
 * the new instance. RemoveWatchPropertyHandlers undoes every subscription recorded in both lists.
 */
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;

/// <summary>
/// Bound to one view model for the overloads without a model argument; the other overloads can
/// watch any MvxViewModel.
/// </summary>
public class Watcher
{
    private readonly BaseViewModel _viewModel;
    /// <summary>
    /// Each PropertyChanged subscription is stored with its source model, so the same delegate
    /// instance can be unsubscribed later.
    /// </summary>
    private readonly List<Tuple<PropertyChangedEventHandler, MvxViewModel>> _handlers = [];
    /// <summary>
    /// Holds one collection handler per property name; watching the same property again adds the
    /// action to the existing handler instead of creating another.
    /// </summary>
    private readonly Dictionary<string, ICollectionHandlerInfo> _collectionEventHandlers = [];

    public Watcher(BaseViewModel viewModel)
    {
        _viewModel = viewModel;
    }

    // Answers whether the action now watches a collection (false while the property holds none).
    private bool WatchCollection(MvxViewModel model, string propertyName, Action action, bool deep)
    {
        var property = model.GetType().GetProperty(propertyName);
        if (property == null) return false;

        var collection = property.GetValue(model);
        // A handler is built even when one is already stored, and in that case it is dropped
        // unused; it has attached nothing, because subscriptions happen only in AddAction.
        var handler = CollectionHandlerFactory.Create(collection, deep);
        if (handler == null) return false;

        ICollectionHandlerInfo? handlerInfo;
        if (_collectionEventHandlers.TryGetValue(propertyName, out var existingHandlerInfo))
        {
            handlerInfo = existingHandlerInfo;
        }
        else
        {
            handlerInfo = handler;
            _collectionEventHandlers.Add(propertyName, handler);
        }
        
        handlerInfo.AddAction(action);
        return true;
    }

    private bool WatchCollectionAsync(MvxViewModel model, string propertyName, Func<Task> action, bool deep)
    {
        // Wraps the async action so that handlers taking only synchronous actions can start it
        // without awaiting; exceptions are logged through the service locator's logger factory
        // instead of being thrown.
        return WatchCollection(model, propertyName, () =>
        {
            action().LogExceptionIfAny(ServiceLocator.ServiceLocator.LoggerServiceFactory);
        }, deep);
    }


    // Sometimes a collection property is changed completely, that's why it's necessary to re-watch
    private void ReWatchCollection(MvxViewModel model, string propertyName, bool deep)
    {
        ICollectionHandlerInfo? handlerInfo;
        // There is nothing to move when this property was never watched as a collection.
        handlerInfo = _collectionEventHandlers.TryGetValue(propertyName, out var @ref) ? @ref : null;
        if (handlerInfo == null) return;

        var collection = model.GetType().GetProperty(propertyName)?.GetValue(model);
        var handler = CollectionHandlerFactory.Create(collection, deep);
        // If the new value is null or neither kind of list, the old handler keeps its actions and
        // stays attached to the previous collection.
        if (handler == null) return;

        // Actions are copied onto the new handler before the old one is cleared, and clearing
        // unsubscribes them from the previous collection. For example, two actions watching Items
        // end up attached once each to the newly assigned collection.
        foreach (var action in handlerInfo.GetActions())
        {
            handler.AddAction(action);
        }
        handlerInfo.ClearActions();
        _collectionEventHandlers[propertyName] = handler;
    }

    public void WatchProperty(string propertyName, Action action, bool deep, bool firstInvoke = true)
    {
        // firstInvoke decides whether the action runs once immediately when the watch is attached.
        WatchProperty(_viewModel, propertyName, action, deep, callOnAttachedIfSourceIsMvxViewModel: firstInvoke);
    }


    public void WatchProperty(MvxViewModel model, string propertyName, Action action, bool deep,
        bool callOnAttachedIfSourceIsMvxViewModel = true, bool watchExactMvxObservableCollection = true)
    {
        // A collection that the property gets only later is watched once it is there.
        var collectionWatched = false;

        void PropertyChangeHandler(object? sender, PropertyChangedEventArgs args)
        {
            // PropertyChanged is raised for every property of the model, so changes to other names
            // are ignored.
            if (args.PropertyName != propertyName) return;

            if (watchExactMvxObservableCollection)
            {
                // Re-watching moves existing actions to a newly assigned collection. The follow-up
                // WatchCollection covers a property that held no collection when the watch began,
                // so that the action is attached only once.
                ReWatchCollection(model, propertyName, deep);
                if (!collectionWatched) collectionWatched = WatchCollection(model, propertyName, action, deep);
            }
            action();
        }

        // Runs before any subscription exists, so property changes made by the action itself are
        // not reported back to it.
        if (callOnAttachedIfSourceIsMvxViewModel) action();

        _handlers.Add(new Tuple<PropertyChangedEventHandler, MvxViewModel>(PropertyChangeHandler, model));
        model.PropertyChanged += PropertyChangeHandler;
        // collectionWatched records whether a collection was present, so the change handler knows
        // whether it still has to attach one.
        if (watchExactMvxObservableCollection) collectionWatched = WatchCollection(model, propertyName, action, deep);
    }

    public async Task WatchProperty(string propertyName, Func<Task> action, bool deep, bool firstInvoke = true)
    { 
        await WatchProperty(_viewModel, propertyName, action, deep, callOnAttachedIfSourceIsMvxViewModel: firstInvoke);
    }

    public async Task WatchProperty(MvxViewModel model, string propertyName, Func<Task> action, bool deep,
        bool callOnAttachedIfSourceIsMvxViewModel = true, bool watchExactMvxObservableCollection = true)
    {
        // ReWatchCollection carries the action over to a replaced collection, so it is added only once.
        var collectionWatched = false;

        void PropertyChangeHandler(object? sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName != propertyName) return;

            if (watchExactMvxObservableCollection)
            {
                ReWatchCollection(model, propertyName, deep);
                if (!collectionWatched) collectionWatched = WatchCollectionAsync(model, propertyName, action, deep);
            }
            // Started without awaiting because event handlers return void; failures go to the
            // logger.
            action().LogExceptionIfAny(ServiceLocator.ServiceLocator.LoggerServiceFactory);
        }

        // Unlike the change handler, this first invocation is awaited, so an exception from it
        // reaches the caller of WatchProperty.
        if (callOnAttachedIfSourceIsMvxViewModel) await action();

        _handlers.Add(new Tuple<PropertyChangedEventHandler, MvxViewModel>(PropertyChangeHandler, model));
        model.PropertyChanged += PropertyChangeHandler;
        if (watchExactMvxObservableCollection) collectionWatched = WatchCollectionAsync(model, propertyName, action, deep);
    }

    public void RemoveWatchPropertyHandlers()
    {
        if (_handlers?.Any() == true)
        {
            foreach (var handler in _handlers)
            {
                if (handler.Item2 != null)
                {
                    // Removal needs the exact delegate that was added, which is why each handler
                    // is stored instead of being recreated.
                    handler.Item2.PropertyChanged -= handler.Item1;
                }
            }

            _handlers.Clear();
        }

        if (_collectionEventHandlers.Any())
        {
            foreach (var collectionEventHandler in _collectionEventHandlers)
            {
                // ClearActions detaches the collection and item subscriptions. With both lists
                // emptied, the Watcher can take fresh WatchProperty calls.
                collectionEventHandler.Value.ClearActions();
            }

            _collectionEventHandlers.Clear();
        }
    }

    public class CollectionHandlerFactory
    {
        /// <summary>
        /// INotifyCollectionChanged is checked before IBindingList, so a type implementing both is
        /// handled as an observable collection and gets deep mode. Anything else, including null,
        /// yields null and is not watched.
        /// </summary>
        public static ICollectionHandlerInfo? Create(object? collection, bool deep)
        {
            if (collection is INotifyCollectionChanged observableCollection)
            {
                return new ObservableCollectionEventCollectionHandlerInfo(observableCollection, deep);
            }

            if (collection is IBindingList bindingList)
            {
                return new BindingListEventCollectionHandlerInfo(bindingList);
            }

            return null;
        }
    }

    public interface ICollectionHandlerInfo
    {
        void AddAction(Action action);
        void ClearActions();
        List<Action> GetActions();
    }

    /// <summary>
    /// Each AddAction creates its own CollectionChanged subscription, so N actions mean N handlers
    /// on the same collection, each keeping its own item hooks.
    /// </summary>
    private class ObservableCollectionEventCollectionHandlerInfo : ICollectionHandlerInfo
    {
        private readonly INotifyCollectionChanged _observableCollection;
        private readonly bool _deep;
        private readonly List<Action> _actions = [];
        private readonly List<NotifyCollectionChangedEventHandler> _handlers = [];
        private readonly List<ItemEventHandlerModel> _itemHandlers = [];

        public ObservableCollectionEventCollectionHandlerInfo(INotifyCollectionChanged observableCollection, bool deep)
        {
            _observableCollection = observableCollection;
            _deep = deep;
        }

        public void AddAction(Action action)
        {
            _actions.Add(action);
            void CollectionChangedHandler(object? sender, NotifyCollectionChangedEventArgs e)
            {
                if (_deep)
                {
                    // In deep mode, items leaving the collection are unhooked and new items are
                    // hooked, so that property changes on items also trigger the action.
                    if (e.OldItems != null)
                    {
                        foreach (var removedNpc in e.OldItems.Cast<object>()
                                     .Where(o => o is INotifyPropertyChanged))
                        {
                            // Finds the tracked entry by comparing hash codes, and only the first
                            // match is removed per run. An item hooked for two actions has two
                            // entries, and each action's own collection handler removes one of
                            // them.
                            var existingItemHandler = _itemHandlers.FirstOrDefault(t =>
                                t.Item.GetHashCode() == removedNpc.GetHashCode());

                            if (existingItemHandler != null)
                            {
                                ((INotifyPropertyChanged)removedNpc).PropertyChanged -= existingItemHandler
                                    .Handler;
                                _itemHandlers.Remove(existingItemHandler);
                            }
                        }
                    }

                    if (e.NewItems != null)
                    {
                        foreach (var o in e.NewItems)
                        {
                            if (o is INotifyPropertyChanged npc)
                            {
                                void PropertyChangeHandler(object? propertySender,
                                    PropertyChangedEventArgs propertyEventArgs)
                                {
                                    action();
                                }

                                npc.PropertyChanged += PropertyChangeHandler;
                                _itemHandlers.Add(new(npc, PropertyChangeHandler));
                            }
                        }
                    }
                }

                // The action runs once for each collection change regardless of deep mode, after
                // the item hooks are updated.
                action();
            }

            _observableCollection.CollectionChanged += CollectionChangedHandler;
            _handlers.Add(CollectionChangedHandler);

            // Items already in the collection when the action is added are hooked here, because no
            // CollectionChanged event will ever report them.
            if (_deep)
            {
                foreach (var o in (IEnumerable)_observableCollection)
                {
                    if (o is INotifyPropertyChanged npc)
                    {
                        void PropertyChangeHandler(object? propertySender, PropertyChangedEventArgs propertyEventArgs)
                        {
                            action();
                        }

                        npc.PropertyChanged += PropertyChangeHandler;
                        _itemHandlers.Add(new(npc, PropertyChangeHandler));
                    }
                }
            }
        }

        public void ClearActions()
        {
            // Removes every collection and item subscription this handler made and then forgets
            // the actions, so a later GetActions returns an empty list.
            foreach (var handle in _handlers)
            {
                _observableCollection.CollectionChanged -= handle;
            }

            _handlers.Clear();
            _actions.Clear();

            foreach (var (npc, handler) in _itemHandlers)
            {
                npc.PropertyChanged -= handler;
            }

            _itemHandlers.Clear();
        }

        /// <summary>
        /// Returns a copy, so the caller's list stays intact after ClearActions empties this one,
        /// as ReWatchCollection relies on.
        /// </summary>
        public List<Action> GetActions() => _actions.ToList();

        private record ItemEventHandlerModel(INotifyPropertyChanged Item, PropertyChangedEventHandler Handler);
    }

    /// <summary>
    /// Has no deep mode; each action gets its own ListChanged subscription and runs on every list
    /// change notification, whatever its kind.
    /// </summary>
    private class BindingListEventCollectionHandlerInfo : ICollectionHandlerInfo
    {
        private readonly IBindingList _bindingList;
        private readonly List<Action> _actions = [];
        private readonly List<ListChangedEventHandler> _handlers = [];

        public BindingListEventCollectionHandlerInfo(IBindingList bindingList)
        {
            _bindingList = bindingList;
        }

        public void AddAction(Action action)
        {
            _actions.Add(action);
            ListChangedEventHandler handler = (sender, e) => action();
            _bindingList.ListChanged += handler;
            _handlers.Add(handler);
        }

        public void ClearActions()
        {
            foreach (var handler in _handlers)
            {
                _bindingList.ListChanged -= handler;
            }

            _handlers.Clear();
            _actions.Clear();
        }

        public List<Action> GetActions() => _actions.ToList();
    }
}
