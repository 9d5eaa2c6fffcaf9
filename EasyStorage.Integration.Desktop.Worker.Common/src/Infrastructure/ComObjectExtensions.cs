using System.Runtime.InteropServices;

namespace EasyStorage.Integration.Desktop.Worker.Common.Infrastructure;

/// <summary>
/// Objects that are not COM wrappers, including null, are left alone.
/// </summary>
public static class ComObjectExtensions
{
    public static void ReleaseComObject(this object? comObject)
    {
        if (comObject != null && Marshal.IsComObject(comObject))
        {
            Marshal.ReleaseComObject(comObject);
        }
    }

    public static void FinalReleaseComObject(this object? comObject)
    {
        if (comObject != null && Marshal.IsComObject(comObject))
        {
            Marshal.FinalReleaseComObject(comObject);
        }
    }
}
