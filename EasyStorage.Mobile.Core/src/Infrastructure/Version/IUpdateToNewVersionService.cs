using System.Threading.Tasks;

namespace EasyStorage.Mobile.Core.Infrastructure.Version;

public interface IUpdateToNewVersionService
{
    /// <param name="forceUpdate">if not specified WillShowMessage method will be used to define if message should be shown or not</param>
    /// <returns>returns false if update packet was not found</returns>
    Task<bool> UpdateIfNeeded(bool forceUpdate = false);

    void Cancel();
}
