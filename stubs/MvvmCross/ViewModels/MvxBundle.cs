// Stand-in for MvvmCross (not served here): string-keyed parameter bundles and view model requests.
namespace MvvmCross.ViewModels;

public interface IMvxBundle
{
    IDictionary<string, string> Data { get; }
}

public class MvxBundle : IMvxBundle
{
    public MvxBundle(IDictionary<string, string>? data = null)
    {
        Data = data ?? new Dictionary<string, string>();
    }

    public IDictionary<string, string> Data { get; }
}

/// <summary>Names a view model type with its parameter and presentation values, for a view to create it from.</summary>
public class MvxViewModelRequest
{
    public MvxViewModelRequest(Type viewModelType, IMvxBundle? parameterBundle = null, IMvxBundle? presentationBundle = null)
    {
        ViewModelType = viewModelType;
        ParameterValues = parameterBundle?.Data;
        PresentationValues = presentationBundle?.Data;
    }

    public Type ViewModelType { get; set; }

    public IDictionary<string, string>? ParameterValues { get; set; }

    public IDictionary<string, string>? PresentationValues { get; set; }
}
