/*
 * Adds a typed navigation parameter to BaseViewModel. The value arrives either through a direct
 * call to Prepare or as a JSON string stored under the "Parameter" key of the init bundle;
 * InitFromBundle deserializes that string and passes the result to Prepare. Prepare sets Parameter
 * before it calls PrepareViewModel, so overrides can use either one.
 */
using EasyStorage.Common.Infrastructure.Json;
using MvvmCross.Core;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;

public abstract class BaseViewModel<TParameter> : BaseViewModel, IMvxViewModel<TParameter>
{
    public const string BundlePrepareParameterName = "Parameter";

    protected BaseViewModel(IBaseClassAggregatedService baseClassAggregatedService) : base(
        baseClassAggregatedService)
    {
        JsonService = baseClassAggregatedService.JsonService;
    }

    protected DefaultJsonService JsonService { get; }

    public TParameter Parameter { get; set; }

    protected override void InitFromBundle(IMvxBundle parameters)
    {
        base.InitFromBundle(parameters);

        string serializedParameter = null;
        parameters.SafeGetData()?.TryGetValue(BundlePrepareParameterName, out serializedParameter);

        // If the bundle data is null, has no such key or holds null, Prepare is skipped and
        // Parameter keeps its default value.
        if (serializedParameter is not null)
        {
            var parameter = JsonService.Deserialize<TParameter>(serializedParameter);
            Prepare(parameter);
        }
    }

    public void Prepare(TParameter parameter)
    {
        Parameter = parameter;

        PrepareViewModel(parameter);
    }

    protected virtual void PrepareViewModel(TParameter parameter)
    {
    }
}
