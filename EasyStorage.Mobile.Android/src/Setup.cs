/*
 * Configures MvvmCross startup for the Android app using the core App type. It builds the IoC
 * container and adds the app's registrations, and it routes logging through Serilog. After
 * bootstrap it points Serilog's static logger at the container's logger. It also maps short
 * namespace prefixes for custom views used in layouts, and registers custom binding targets that
 * layout bindings can name, such as image URLs, text colours, date limits and clicks.
 */
using System.Collections.Generic;
using EasyStorage.Mobile.Android.Infrastructure.DependencyInjection;
using EasyStorage.Mobile.Android.Infrastructure.Logger;
using MvvmCross.IoC;
using EasyStorage.Mobile.Android.Infrastructure.TargetBindings;
using EasyStorage.Mobile.Android.Modules.Other.ActionButtonControlView;
using EasyStorage.Mobile.Android.Modules.Other.DatePickerTextView;
using EasyStorage.Mobile.Core.Infrastructure;
using Microsoft.Extensions.Logging;
using MvvmCross.Platforms.Android.Presenters;
using Serilog.Extensions.Logging;

#nullable enable
namespace EasyStorage.Mobile.Android
{
    public class Setup : MvvmCross.Platforms.Android.Core.MvxAndroidSetup<App>
    {
        protected override IMvxIoCProvider InitializeIoC()
        {
            // The base container is built first, so the app's registrations in Configure are added
            // on top of the framework's own.
            var mvxIoCProvider = base.InitializeIoC();
            EasyStorageContainerConfiguration.Configure(mvxIoCProvider);
            return mvxIoCProvider;
        }

        protected override ILoggerProvider CreateLogProvider()
        {
            // Both the provider and the factory come from Serilog, so MvvmCross log output goes
            // through Serilog.
            return new SerilogLoggerProvider();
        }

        protected override ILoggerFactory CreateLogFactory()
        {
            return new SerilogLoggerFactory();
        }

        protected override void PerformBootstrapActions()
        {
            base.PerformBootstrapActions();

            // If no container exists, the logging setup below is skipped.
            if (MvvmCross.Mvx.IoCProvider != null)
            {
                // The default logging context is added before the static logger is assigned.
                MvvmCross.Mvx.IoCProvider.Resolve<LoggerContextService>().AddDefaultContext();
                // Giving the static Serilog.Log.Logger the container's logger instance means code
                // that logs through the static API writes to the same logger as injected code.
                Serilog.Log.Logger = MvvmCross.Mvx.IoCProvider.Resolve<Serilog.Core.Logger>();
            }
        }

        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            return new MvxAndroidViewPresenter(AndroidViewAssemblies);
        }

        protected override IDictionary<string, string> ViewNamespaceAbbreviations
        {
            get
            {
                // Adds entries to the dictionary returned by the base class. The indexer
                // overwrites existing keys, so repeated reads do not throw. Each key is a prefix a
                // layout can use instead of the full namespace; for example, other.X resolves to a
                // view in EasyStorage.Mobile.Android.Modules.Other.
                var dict = base.ViewNamespaceAbbreviations;
                {
                    dict["other"] = "EasyStorage.Mobile.Android.Modules.Other";
                    dict["stock"] = "EasyStorage.Mobile.Android.Modules.Stock";
                    dict["warehouse"] = "EasyStorage.Mobile.Android.Modules.Warehouse";
                    dict["control"] = "EasyStorage.Mobile.Android.Modules.Control";
                }

                return dict;
            }
        }

        protected override void FillTargetFactories(MvvmCross.Binding.Bindings.Target.Construction
            .IMvxTargetBindingFactoryRegistry registry)
        {
            // The base registrations come first. Each factory below adds a binding name for one
            // widget type, and that name is what a layout's binding text refers to. ImageView gets
            // several names, one for each way of loading an image.
            base.FillTargetFactories(registry);

            registry.RegisterFactory(
                new MvvmCross.Binding.Bindings.Target.Construction.MvxCustomBindingFactory<global::Android.Widget.ImageButton>("ImageButtonLongClick", view => new MvxImageButtonLongClickTargetBinding(view)));

            registry.RegisterFactory(
                new MvvmCross.Binding.Bindings.Target.Construction.MvxCustomBindingFactory<global::Android.Widget.TextView>("TextFormatted", view => new TextFormattedPropertyTargetBinding(view)));
            registry.RegisterFactory(
                new MvvmCross.Binding.Bindings.Target.Construction.MvxCustomBindingFactory<global::Android.Widget.ImageView>("Drawable", view => new ImageViewDrawableTargetBinding(view)));
            registry.RegisterFactory(
                new MvvmCross.Binding.Bindings.Target.Construction.MvxCustomBindingFactory<global::Android.Widget.ImageView>("SourceUrl", view => new ImageViewSourceUrlTargetBinding(view)));
            registry.RegisterFactory(
                new MvvmCross.Binding.Bindings.Target.Construction.MvxCustomBindingFactory<global::Android.Widget.ImageView>("SourceUrlCenterInside", view => new ImageViewSourceUrlCenterInsideTargetBinding(view)));
            registry.RegisterFactory(
                new MvvmCross.Binding.Bindings.Target.Construction.MvxCustomBindingFactory<global::Android.Widget.ImageView>("SourceUrlCenterCrop", view => new ImageViewSourceUrlCenterCropTargetBinding(view)));
            registry.RegisterFactory(
                new MvvmCross.Binding.Bindings.Target.Construction.MvxCustomBindingFactory<global::Android.Widget.ImageView>("SourceDynamicImageType", view => new ImageViewSourceDynamicImageTypeTargetBinding(view)));
            registry.RegisterFactory(
                new MvvmCross.Binding.Bindings.Target.Construction.MvxCustomBindingFactory<global::Android.Widget.TextView>("TextColor", view => new TextViewTextColorBinding(view)));
            registry.RegisterFactory(
                new MvvmCross.Binding.Bindings.Target.Construction.MvxCustomBindingFactory<global::Android.Views.View>("BackgroundColor", view => new ViewBackgroundColorBinding(view)));
            registry.RegisterFactory(
                new MvvmCross.Binding.Bindings.Target.Construction.MvxCustomBindingFactory<global::Android.Webkit.WebView>("HtmlWithBaseUrl", view => new WebViewHtmlWithBaseUrlBinding(view)));

            // MinDate and MaxDate target the app's own DatePickerTextView rather than a platform
            // widget.
            registry.RegisterFactory(
                new MvvmCross.Binding.Bindings.Target.Construction.MvxCustomBindingFactory<DatePickerTextView>("MinDate", view => new DatePickerTextViewMinDateBinding(view)));
            registry.RegisterFactory(
                new MvvmCross.Binding.Bindings.Target.Construction.MvxCustomBindingFactory<DatePickerTextView>("MaxDate", view => new DatePickerTextViewMaxDateBinding(view)));

            // Click on ActionButtonControl is registered through a property-info factory that uses
            // the control's nested target binding type, rather than a custom factory with a
            // lambda.
            registry.RegisterPropertyInfoBindingFactory(
                typeof(ActionButtonControl.ClickPropertyTargetBinding),
                typeof(ActionButtonControl), "Click");
        }
    }
}
