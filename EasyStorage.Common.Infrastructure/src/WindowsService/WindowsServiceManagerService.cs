/*
 * Controls one Windows service, named in the constructor. Start and Stop use ServiceController
 * directly. GetInfo, Install and Uninstall run the sc tool through CliService and return its
 * standard output.
 */
using System;
using System.ServiceProcess;
using System.Linq;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.Cli;
using EasyStorage.Common.Infrastructure.Exceptions;

#nullable enable
namespace EasyStorage.Common.Infrastructure.WindowsService;

public class WindowsServiceManagerService
{
    private readonly string _serviceName;

    public WindowsServiceManagerService(string serviceName)
    {
        _serviceName = serviceName;
    }

    /// <summary>
    /// Does nothing when the service is already Running. WaitForStatus without a timeout blocks
    /// until the Running state is reached.
    /// </summary>
    public void Start()
    {
        using var serviceController = new ServiceController(_serviceName);

        if (serviceController.Status != ServiceControllerStatus.Running)
        {
            serviceController.Start();
            serviceController.WaitForStatus(ServiceControllerStatus.Running);
        }
    }

    /// <summary>
    /// Does nothing when the service is already Stopped; otherwise it blocks with no timeout until
    /// the service reports Stopped.
    /// </summary>
    public void Stop()
    {
        using var serviceController = new ServiceController(_serviceName);

        if (serviceController.Status != ServiceControllerStatus.Stopped)
        {
            serviceController.Stop();
            serviceController.WaitForStatus(ServiceControllerStatus.Stopped);
        }
    }

    public async Task<string> GetInfo()
    {
        // Returns the sc query output even when sc fails; the exit code is not checked.
        var result = await new CliService("sc", "sc", ["query", _serviceName]).Run();

        return result.StandardOutput;
    }

    public bool IsInstalled()
    {
        // Compares ServiceName exactly, including case.
        return ServiceController.GetServices().Any(s => s.ServiceName == _serviceName);
    }

    /// <summary>
    /// Install the service with recovery options.
    /// Description: Automatically restarts/continues servicing in the event of failure.
    /// </summary>
    public async Task<string> Install(string name, string description, string binPath)
    {
        // Creates the service with automatic start. Only this step's exit code is checked.
        var result = await new CliService("sc", "sc", [
            "create",
            _serviceName,
            "binpath=",
            binPath,
            "start=",
            "auto",
            "displayname=",
            name
        ]).Run();

        string r = result.StandardOutput;

        // Any nonzero exit from sc create is reported as a run-as-admin error, whatever sc
        // printed.
        if (result.ExitCode != 0)
        {
            throw new EasyStorageRunAsAdminException();
        }

        // The output of the description and failure steps is appended to the result, and their
        // exit codes are not checked.
        r += (await new CliService("sc", "sc", ["description", _serviceName, description]).Run()).StandardOutput;
        // Under sc failure semantics, the failure count resets after 120 seconds without failures,
        // and the service restarts 10000 ms after it fails.
        r += (await new CliService("sc", "sc", [
            "failure",
            _serviceName,
            "reset=",
            "120",
            "actions=",
            "restart/10000"
        ]).Run()).StandardOutput;

        return r;
    }

    /// <summary>
    /// Uninstall (delete) the currently installed service.
    /// </summary>
    public async Task<string> Uninstall()
    {
        // Returns sc delete output; a failed deletion is not raised as an exception.
        var result = await new CliService("sc", "sc", ["delete", _serviceName]).Run();

        return result.StandardOutput;
    }

    public class EasyStorageRunAsAdminException : EasyStorageBaseException
    {
    }
}
