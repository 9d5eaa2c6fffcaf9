/*
 * Forms the Windows service name from an instance name; for example, "A" gives "EasyStorage Driver
 * - A".
 */
namespace EasyStorage.Integration.Desktop.Driver.Infrastructure.WindowsService;

public class InstanceNameService
{
    private readonly string _instanceName;

    public InstanceNameService(string instanceName)
    {
        _instanceName = instanceName;
    }

    public string GetFullWindowsServiceName()
    {
        return $"EasyStorage Driver - {_instanceName}";
    }
}
