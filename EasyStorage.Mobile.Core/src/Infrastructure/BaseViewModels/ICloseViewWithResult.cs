/*
 * Holds a settable callback taking a TResult, for a view that closes with a result.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;

public interface ICloseViewWithResult<TResult>
{
    Action<TResult> OnCloseWithResult { get; set; }
}
