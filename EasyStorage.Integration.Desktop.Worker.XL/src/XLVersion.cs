namespace EasyStorage.Integration.Desktop.Worker.XL;

/// <summary>
/// The API version the info structures are filled for (their Wersja).
/// </summary>
public enum XLVersion
{
    XL20220 = Infrastructure.XL.XLApplicationInstance.Version,
}
