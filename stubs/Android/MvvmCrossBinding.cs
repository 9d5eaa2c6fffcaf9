// Compile-only stand-in of MvvmCross's binding layer (MvvmCross.Binding.*) for 002: only the types and members 002 uses.
using System.Linq.Expressions;
using System.Reflection;
using MvvmCross.Converters;

namespace MvvmCross.Binding
{
    public enum MvxBindingMode { Default = 0, TwoWay = 1, OneWay = 2, OneTime = 3, OneWayToSource = 4 }
}

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxDataConsumer
    {
        object DataContext { get; set; }
    }

    public interface IMvxBindingContext : IMvxDataConsumer { }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    public class MvxFluentBindingDescription<TTarget, TSource> where TTarget : class
    {
        public MvxFluentBindingDescription<TTarget, TSource> For(string targetPropertyName) => this;
        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetPropertyPath) => this;
        public MvxFluentBindingDescription<TTarget, TSource> To(string sourcePropertyPath) => this;
        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourceProperty) => this;
        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(IMvxValueConverter converter, object converterParameter = null) => this;
        public MvxFluentBindingDescription<TTarget, TSource> OneWay() => this;
        public MvxFluentBindingDescription<TTarget, TSource> TwoWay() => this;
    }

    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource> : IDisposable where TOwningTarget : class, IMvxBindingContextOwner
    {
        public void Dispose() { }
        /// <summary>
        /// Returns null in this stub, so chaining For or To on it throws; MvvmCross returns a new
        /// binding description for the child target.
        /// </summary>
        public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget>(TChildTarget childTarget) where TChildTarget : class => default;
        /// <summary>
        /// Does nothing in this stub; MvvmCross creates every binding described in the set and
        /// applies it.
        /// </summary>
        public void Apply() { }
        public void ApplyWithClearBindingKey(object clearBindingKey) { }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        /// <summary>
        /// Null here as well, where MvvmCross returns a new binding set for the fragment view.
        /// </summary>
        public static MvxFluentBindingDescriptionSet<MvvmCross.Platforms.Android.Views.IMvxFragmentView<TViewModel>, TViewModel> CreateBindingSet<TViewModel>(
            this MvvmCross.Platforms.Android.Views.IMvxFragmentView<TViewModel> view) where TViewModel : class, MvvmCross.ViewModels.IMvxViewModel => default;

        /// <summary>
        /// Returns null in this stub, unlike MvvmCross, which returns a new binding set for the
        /// owner.
        /// </summary>
        public static MvxFluentBindingDescriptionSet<TTarget, TSource> CreateBindingSet<TTarget, TSource>(this TTarget self)
            where TTarget : class, IMvxBindingContextOwner => default;

        public static void ClearBindings(this IMvxBindingContextOwner owner, object clearKey) { }
    }
}

namespace MvvmCross.Binding.Bindings
{
    public interface IMvxBinding : IDisposable { }
}

namespace MvvmCross.Binding.Bindings.Target
{
    public interface IMvxTargetBinding : MvvmCross.Binding.Bindings.IMvxBinding
    {
        Type TargetValueType { get; }
        MvxBindingMode DefaultMode { get; }
        void SetValue(object value);
        event EventHandler<MvxTargetChangedEventArgs> ValueChanged;
    }

    public class MvxTargetChangedEventArgs : EventArgs
    {
        public MvxTargetChangedEventArgs(object value) { }
        /// <summary>
        /// Always null in this stub, whereas MvvmCross gives the value passed to the constructor.
        /// </summary>
        public object Value => default;
    }

    public abstract class MvxTargetBinding : IMvxTargetBinding
    {
        protected MvxTargetBinding(object target) { }
        protected object Target => default;
        public abstract Type TargetValueType { get; }
        public virtual MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
        public abstract void SetValue(object value);
        public event EventHandler<MvxTargetChangedEventArgs> ValueChanged;
        public void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool isDisposing) { }
    }

    public abstract class MvxTargetBinding<TTarget, TValue> : MvxTargetBinding where TTarget : class
    {
        protected MvxTargetBinding(TTarget target) : base(target) { }
        protected new TTarget Target => default;
        public override Type TargetValueType => typeof(TValue);
        public override void SetValue(object value) { }
        protected abstract void SetValue(TValue value);
    }

    public abstract class MvxConvertingTargetBinding : MvxTargetBinding
    {
        protected MvxConvertingTargetBinding(object target) : base(target) { }
        public override void SetValue(object value) { }
        protected abstract void SetValueImpl(object target, object value);
    }

    public abstract class MvxPropertyInfoTargetBinding : MvxConvertingTargetBinding
    {
        protected MvxPropertyInfoTargetBinding(object target, PropertyInfo targetPropertyInfo) : base(target) { }
        public override Type TargetValueType => default;
        protected override void SetValueImpl(object target, object value) { }
    }

    public class MvxPropertyInfoTargetBinding<T> : MvxPropertyInfoTargetBinding where T : class
    {
        public MvxPropertyInfoTargetBinding(object target, PropertyInfo targetPropertyInfo) : base(target, targetPropertyInfo) { }
        protected T View => default;
    }
}

namespace MvvmCross.IoC
{
    public static class MvxTargetBindingFactoryRegistryExtensions
    {
        public static void RegisterPropertyInfoBindingFactory(this MvvmCross.Binding.Bindings.Target.Construction.IMvxTargetBindingFactoryRegistry registry,
            Type bindingType, Type targetType, string targetName) { }
    }
}

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public interface IMvxTargetBindingFactory { }

    public interface IMvxPluginTargetBindingFactory : IMvxTargetBindingFactory { }

    public interface IMvxTargetBindingFactoryRegistry : IMvxTargetBindingFactory
    {
        void RegisterFactory(IMvxPluginTargetBindingFactory factory);
    }

    public class MvxCustomBindingFactory<TTarget> : IMvxPluginTargetBindingFactory where TTarget : class
    {
        public MvxCustomBindingFactory(string targetFakePropertyName, Func<TTarget, IMvxTargetBinding> targetBindingCreator) { }
    }
}
