namespace EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.XL;

public static class XLConstants
{
    /// <summary>
    /// What an API call returns; any other value is an error code that XLOpisBledu describes.
    /// </summary>
    public enum OperationResult
    {
        OperationOK = 0,
    }
}
