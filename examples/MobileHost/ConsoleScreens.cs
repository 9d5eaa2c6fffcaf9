// Part of the example that plays Android's part for the mobile app: each screen that the app navigates to
// is shown as its fragment shows it (FragmentBase's calls when it starts and resumes, then what
// ViewAppeared runs), with the tabs of its view pager, and printed: its view model's name, public
// properties and commands, and its tabs'. Typed lines then work the shown screen: `<Property> = <value>`,
// `<Command> [argument]`, the same on a row of its lists (`<List> <N>.<Property> = <value>`,
// `<List> <N> <Command> [argument]`), `back`, `show`.
using System.Collections;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Navigation;
using EasyStorage.Mobile.Core.Infrastructure.SignalR;
using EasyStorage.Mobile.Core.Models.Product;
using EasyStorage.Mobile.Core.Models.Storage;
using EasyStorage.Mobile.Core.Modules.OperatorTask.OperatorTask.OperatorTaskPickView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Other.MainView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Other.QuickActionsView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Stock.Products.ProductAutocompleteControlView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StorageInputControlView.ViewModels;
using EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StoragesView.ViewModels;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using static EasyStorage.Mobile.Core.Modules.Stock.Products.ProductAutocompleteControlView.ViewModels.ProductsAutocompleteViewModel;

namespace EasyStorage.Examples.MobileHost;

public sealed class ConsoleScreens(MvxNavigationService navigation, TextWriter output)
{
    private BaseViewModel? _shown;
    private List<BaseViewModel> _tabs = [];
    private readonly Dictionary<BaseViewModel, List<BaseViewModel>> _tabsOf = [];

    /// <summary>Starts 003's AppStart, as MvvmCross's Android layer does once the setup is done, and shows the first screen.</summary>
    public async Task StartApp()
    {
        await Mvx.IoCProvider!.Resolve<IMvxAppStart>().StartAsync();
        if (navigation.ShownViewModels.OfType<MainViewModel>().FirstOrDefault() is { } main)
        {
            // The main view's activity (002 MainView) when it starts and resumes.
            await main.HandleLoggedInUserOnStart();
            main.ConfigurePropertyChangedObsoleteInFuture(false);
            main.ConfigureSubscriptionsObsoleteInFuture(false);
            main.ConfigureEventsAndApplicationInfo();
            await Mvx.IoCProvider.Resolve<ISignalRService>().Initialize();
        }

        await ShowNavigated();
    }

    /// <summary>Works the shown screen with one typed line, then shows the screen the app is on.</summary>
    public async Task Run(string line)
    {
        line = line.Trim();
        try
        {
            if (line == "back")
            {
                // MainView's OnBackPressed: a fragment that takes the back press (a task form's, the task group's)
                // hands it to its view model with the activity's own back, which closes the screen.
                var screen = _shown!;
                var close = () => { _ = Mvx.IoCProvider!.Resolve<INavigationService>().Close(screen); };
                var onBackPressed = screen.GetType().GetMethod("OnBackPressed", [typeof(Action)]) ?? screen.GetType().GetMethod("OnOperatorTaskBackPressed", [typeof(Action)]);
                if (onBackPressed is null) close();
                else if (onBackPressed.Invoke(screen, [close]) is Task task) await task;
            }
            else if (line == "show")
            {
                Print();
            }
            else if (line.Split('=', 2) is [var name, var value])
            {
                // `<List> <N>.<Property>` is a property of a row, else one of the screen, its tabs or their DataModel.
                var (targets, propertyName) = name.Trim().Split(' ', 2) is [var list, var rowProperty] && rowProperty.Split('.', 2) is [var number, var ofRow]
                    ? ([Row(list, number) ?? throw new ArgumentException($"{list} is no list of the screen")], ofRow) : (Screens, name.Trim());
                var screen = targets.FirstOrDefault(s => s.GetType().GetProperty(propertyName)?.CanWrite == true) ?? throw new ArgumentException($"{propertyName} is no property of the screen");
                var property = screen.GetType().GetProperty(propertyName)!;
                property.SetValue(screen, screen is OperatorTaskPickViewModel form && propertyName == nameof(form.ProductsSelected)
                    ? await ProductsSelected(form, value.Trim()) : await Value(value.Trim(), property.PropertyType));
            }
            else if (line.Split(' ', 3) is [var list, var number, var rest] && Row(list, number) is { } row)
            {
                await RunCommand([row], rest.Split(' ', 2));
            }
            else if (line.Length > 0)
            {
                // What is not on the screen is looked for on the main view.
                await RunCommand(Screens.Append(navigation.ShownViewModels.OfType<MainViewModel>().FirstOrDefault()).OfType<object>().Distinct(), line.Split(' ', 2));
            }
        }
        catch (Exception exception)
        {
            output.WriteLine($"! {exception.GetBaseException().Message}");
        }

        await ShowNavigated();
    }

    /// <summary>
    /// A view model shown as its fragment shows it: the view models of its controls (and no views), FragmentBase's
    /// OnStart and OnResume, then the work of ViewAppeared, awaited.
    /// </summary>
    public static async Task<T> Show<T>(T viewModel) where T : BaseViewModel
    {
        // FragmentBase's OnCreate, once for the fragment of a view model not shown before.
        if (!viewModel.IsAlreadyInitialized) viewModel.ConfigureGlobalSubscriptions();

        // The fragment's controls make their own view models.
        foreach (var property in viewModel.GetType().GetProperties().Where(p => p.CanWrite && typeof(BaseViewModel).IsAssignableFrom(p.PropertyType) && !p.PropertyType.IsAbstract
                     && p.Name != nameof(IChildBaseViewModel<BaseViewModel>.ParentViewModel) && p.GetValue(viewModel) is null))
        {
            property.SetValue(viewModel, Mvx.IoCProvider!.Resolve(property.PropertyType));
        }

        // The fragment's views that the view model makes through a factory (typed object) are none on the console.
        foreach (var property in viewModel.GetType().GetProperties().Where(p => p.CanWrite && typeof(Delegate).IsAssignableFrom(p.PropertyType)
                     && p.PropertyType.GetMethod("Invoke")!.ReturnType == typeof(object) && p.GetValue(viewModel) is null))
        {
            var parameters = property.PropertyType.GetMethod("Invoke")!.GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            property.SetValue(viewModel, Expression.Lambda(property.PropertyType, Expression.Constant(null), parameters).Compile());
        }

        var isAlreadyInitialized = viewModel.IsAlreadyInitialized;
        viewModel.ConfigureSubscriptions();
        viewModel.ConfigurePropertyChanged();
        viewModel.SetupPropertyWatchers();
        await viewModel.InitializeView();
        viewModel.ConfigurePropertyChangedObsoleteInFuture(isAlreadyInitialized);
        viewModel.ConfigureSubscriptionsObsoleteInFuture(isAlreadyInitialized);
        await viewModel.InitializeViewObsoleteInFuture(isAlreadyInitialized);
        await viewModel.Validate();
        viewModel.IsAlreadyInitialized = true;
        await viewModel.ViewAppearedObsoleteInFuture();
        return viewModel;
    }

    /// <summary>
    /// A storage code typed into a screen's storage input, as the input control looks it up; what the control
    /// shows under the field (a code that finds no storage, say) is printed to <paramref name="output"/>.
    /// </summary>
    public static async Task<StorageFullModel> Storage(string code, TextWriter? output = null)
    {
        var input = Mvx.IoCProvider!.Resolve<StorageInputControlViewModel>();
        input.StorageCode = code;
        await input.GetAndValidateStorage();
        if (!string.IsNullOrEmpty(input.StorageValidationErrorCode)) output?.WriteLine($"! {input.StorageValidationErrorCode}");
        return input.Storage;
    }

    /// <summary>A product code typed into a screen's product input, bound by <paramref name="bind"/>, once its search has chosen the product.</summary>
    public static async Task<ProductAutocompleteItemModel> Product(string code, Action<ProductAutocompleteInputViewModel>? bind = null)
    {
        var input = Mvx.IoCProvider!.Resolve<ProductAutocompleteInputViewModel>();
        bind?.Invoke(input);
        await input.GetAndSetProductSearchItems(code, exactMatch: true);
        for (var wait = 0; input.Product is null && wait < 100; wait++) await Task.Delay(50);
        return input.Product!;
    }

    /// <summary>
    /// A product code scanned into the pick form's products control (002's ProductsAutocompleteControl), bound as
    /// the form binds it: the form's allowed products, owner (its source storage's), products cache, per-item flag
    /// and products selected go into the control's view model; the code goes through the control's product input,
    /// whose product is the control's; the control's products selected come out as the form's.
    /// </summary>
    public static async Task<MvxObservableCollection<ProductSelectedExternalModel>> ProductsSelected(OperatorTaskPickViewModel form, string code)
    {
        var control = Mvx.IoCProvider!.Resolve<ProductsAutocompleteViewModel>();
        control.AllowedProducts = form.AllowedProducts;
        control.OwnerId = form.SourceStorage?.OwnerId ?? Guid.Empty;
        control.ProductsCache = form.ProductsCache;
        control.PerItemProductScanRequired = form.PerItemProductScanRequired;
        control.DisableSounds(() => control.ProductsSelected = new(form.ProductsSelected.Select(p =>
            new ProductSelectedInternalModel(p.Id, p.DisplayName, p.Quantity, control.DeleteProduct, control.ShowProductInfo, control.BaseClassAggregatedService))));
        await Show(control);

        var pickProductCode = control.ProductsAutocompleteControlPickProductCode;
        pickProductCode.Product = await Product(code, input =>
        {
            input.AllowedProductsIds = pickProductCode.AllowedProductIds;
            input.ProductsCache = pickProductCode.ProductsCache;
            input.OwnerId = pickProductCode.OwnerId;
        });
        return new(control.ProductsSelected.Select(p => new ProductSelectedExternalModel(p.Id, p.DisplayName, p.Quantity)));
    }

    private async Task ShowNavigated()
    {
        // Some of the app's work goes on in the background after a command returns (a log-out, say).
        await Task.Delay(300);
        if (navigation.ShownViewModels.LastOrDefault() is not BaseViewModel top || top == _shown) return;

        // FragmentBase's OnStop for the screen that is covered or closed.
        foreach (var covered in _tabs.Prepend(_shown).OfType<BaseViewModel>())
        {
            covered.DisposePropertyChanged();
            covered.DisposeSubscriptions();
            covered.RemoveWatchPropertyHandlers();
        }

        // FragmentBase's OnDestroy for the screens closed, with their tabs; those on the back stack keep theirs.
        foreach (var closed in _tabsOf.Keys.Where(s => !navigation.ShownViewModels.Contains(s)).ToList())
        {
            foreach (var destroyed in _tabsOf[closed].Prepend(closed)) destroyed.DisposeGlobalSubscriptions();
            _tabsOf.Remove(closed);
        }

        // The quick actions fragment's storage info, which its rows call.
        if (top is QuickActionsViewModel quickActions) quickActions.StorageInfoHandler = basket => _ = StorageInfo(quickActions, basket);

        _shown = await Show(top);
        _tabs = _tabsOf.TryGetValue(top, out var tabs) ? await ShowTabs(tabs) : _tabsOf[top] = await ShowTabs(top);
        Print();
    }

    /// <summary>A pick container's storage details, shown in a dialog as the quick actions fragment shows them, printed.</summary>
    private async Task StorageInfo(QuickActionsViewModel quickActions, BasketItemViewModel basketItem)
    {
        var details = new StorageDetailsViewModel(quickActions.BaseClassAggregatedService);
        details.Prepare(new()
        {
            Id = basketItem.Basket.ContainerId, StorageType = basketItem.Basket.StorageTypeId, ContainerBarcode = basketItem.Basket.Barcode,
            LocationBarcode = basketItem.Basket.LocationBarcode, IsLocked = false
        });
        await Show(details);
        await details.GetProductLocations();
        Print(details, "[StorageInfoOnQuickActionDialog]");
    }

    /// <summary>The tabs of a screen shown again, as the fragments kept in its view pager start again.</summary>
    private static async Task<List<BaseViewModel>> ShowTabs(List<BaseViewModel> tabs)
    {
        foreach (var tab in tabs) await Show(tab);
        return tabs;
    }

    /// <summary>
    /// The tabs that the screen's fragment puts in its view pager: the core's view models that name the
    /// screen's view model as their parent, each loaded as MvvmCross loads a view model (Prepare, then
    /// Initialize) and shown with its parent set.
    /// </summary>
    private async Task<List<BaseViewModel>> ShowTabs(BaseViewModel screen)
    {
        var tabs = new List<BaseViewModel>();
        var parentOf = typeof(IChildBaseViewModel<>).MakeGenericType(screen.GetType());
        var types = typeof(BaseViewModel).Assembly.GetTypes().Where(t => !t.IsAbstract && parentOf.IsAssignableFrom(t)).ToList();
        // A tab's view model derived from another tab's is its full view, a tablet's fragment instead of that tab.
        foreach (var type in types.Where(t => !types.Any(other => other != t && other.IsAssignableFrom(t))))
        {
            var tab = (BaseViewModel)Mvx.IoCProvider!.Resolve(type);
            try
            {
                tab.Prepare();
                await tab.Initialize();
                parentOf.GetProperty(nameof(IChildBaseViewModel<BaseViewModel>.ParentViewModel))!.SetValue(tab, screen);
                tabs.Add(await Show(tab));
            }
            catch (Exception exception)
            {
                output.WriteLine($"! {type.Name}: {exception.GetBaseException().Message}");
            }
        }

        return tabs;
    }

    /// <summary>The shown screen and its tabs, each with its DataModel if it keeps one (a sale control's), which 002's fragments bind as the screen's own.</summary>
    private IEnumerable<object> Screens => _tabs.Prepend(_shown!).SelectMany(WithDataModel);

    private static IEnumerable<object> WithDataModel(object screen) =>
        screen.GetType().GetProperty("DataModel")?.GetValue(screen) is BaseViewModel dataModel ? [screen, dataModel] : [screen];

    /// <summary>Row <paramref name="number"/> of the screen's list named <paramref name="list"/>, as 002's list item binds it; null when the screen has no such list.</summary>
    private object? Row(string list, string number) =>
        int.TryParse(number, out var index) && _tabs.Prepend(_shown!).SelectMany(Properties).FirstOrDefault(p => p.Name == list).Value is IEnumerable rows and not string
            ? rows.Cast<object?>().ElementAt(index) : null;

    /// <summary>
    /// A command of the shown screen (or of a row of its lists), or a method that its fragment calls; what
    /// is not on the screen is looked for on the main view, whose drawer menu stays over every screen (its
    /// items call ShowViewModel with the screen's view model, e.g. `ShowViewModel SettingsViewModel`).
    /// </summary>
    private async Task RunCommand(IEnumerable<object> targets, string[] words)
    {
        var (name, argument) = (words[0], words.ElementAtOrDefault(1));
        foreach (var screen in targets)
        {
            if (screen.GetType().GetProperty(name)?.GetValue(screen) is ICommand command)
            {
                var parameterType = command.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IMvxCommand<>))?.GetGenericArguments()[0];
                var parameter = parameterType is null || argument is null ? argument : await Value(argument, parameterType);
                if (command is IMvxAsyncCommand asyncCommand) await asyncCommand.ExecuteAsync(parameter);
                else command.Execute(parameter);
                return;
            }

            var method = screen.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Count(p => !p.HasDefaultValue) <= (argument is null ? 0 : 1));
            if (method is null) continue;

            if (method.IsGenericMethodDefinition)
            {
                method = method.MakeGenericMethod(typeof(BaseViewModel).Assembly.GetTypes().Single(t => t.Name == argument));
                argument = null;
            }

            var parameters = method.GetParameters();
            var arguments = new object?[parameters.Length];
            for (var i = 0; i < parameters.Length; i++)
                arguments[i] = i == 0 && argument is not null ? await Value(argument, parameters[0].ParameterType) : parameters[i].DefaultValue;
            if (method.Invoke(screen, arguments) is Task task) await task;
            return;
        }

        throw new ArgumentException($"{name} is no command of the screen");
    }

    /// <summary>
    /// A typed value as the screen's control takes it: text and numbers as typed, a storage or a product
    /// code through the app's storage and product inputs, and for a row or choice the number of its item
    /// in the screen's lists.
    /// </summary>
    private async Task<object?> Value(string text, Type type)
    {
        type = Nullable.GetUnderlyingType(type) ?? type;
        if (text.Length == 0 && type != typeof(string)) return null;
        if (type == typeof(string)) return text;
        if (type.IsEnum) return Enum.Parse(type, text, ignoreCase: true);
        if (type == typeof(Guid)) return Guid.Parse(text);
        if (typeof(IConvertible).IsAssignableFrom(type)) return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        if (type == typeof(StorageFullModel)) return await Storage(text, output);
        if (type == typeof(ProductAutocompleteItemModel)) return await Product(text);

        var index = int.Parse(text);
        return _tabs.Prepend(_shown!).SelectMany(Properties).Select(p => p.Value).OfType<IEnumerable>().Where(v => v is not string)
            .Select(list => list.Cast<object?>().Where(type.IsInstanceOfType).ToList()).First(items => items.Count > 0)[index];
    }

    private void Print()
    {
        foreach (var screen in _tabs.Prepend(_shown!)) Print(screen, screen == _shown ? "==" : "--");
    }

    private void Print(BaseViewModel screen, string mark)
    {
        output.WriteLine($"{mark} {screen.GetType().Name}");
        var commands = new List<string>();
        foreach (var (name, value) in Properties(screen))
        {
            if (value is ICommand) commands.Add(name);
            else if (value is IEnumerable list and not string)
            {
                output.WriteLine($"  {name}:");
                var index = 0;
                foreach (var item in list) output.WriteLine($"    {index++}: {Describe(item)}");
            }
            else output.WriteLine($"  {name} = {Describe(value)}");
        }

        output.WriteLine($"  commands: {string.Join(", ", commands)}");
    }

    /// <summary>
    /// The screen's own public properties, those below BaseViewModel and other than its parent, with their
    /// values; its DataModel's are the screen's own.
    /// </summary>
    private static IEnumerable<(string Name, object? Value)> Properties(object screen)
    {
        foreach (var (owner, property) in WithDataModel(screen).SelectMany(o => o.GetType().GetProperties().Select(p => (o, p))))
        {
            if (property.DeclaringType!.IsAssignableFrom(typeof(BaseViewModel)) || typeof(BaseViewModel).IsAssignableFrom(property.PropertyType) || property.GetIndexParameters().Length > 0) continue;

            object? value;
            try
            {
                value = property.GetValue(owner);
            }
            catch (TargetInvocationException)
            {
                continue;
            }

            yield return (property.Name, value);
        }
    }

    /// <summary>A value on one line: as text when it is simple, else its simple properties.</summary>
    private static string Describe(object? value) => value switch
    {
        null => "",
        string or Guid or DateTime or Enum or IConvertible => Convert.ToString(value, CultureInfo.InvariantCulture)!,
        _ when value.GetType().GetMethod(nameof(ToString), Type.EmptyTypes)!.DeclaringType != typeof(object) => value.ToString()!,
        _ => string.Join(", ", value.GetType().GetProperties()
            .Where(p => p.GetIndexParameters().Length == 0 && (Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType) is var type
                && (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Guid)))
            .Select(p => $"{p.Name}={p.GetValue(value)}"))
    };
}
