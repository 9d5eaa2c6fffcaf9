/*
 * Thrown when a command that CliService runs ends with an exit code above zero; the message names
 * the command, its exit code, the program and its arguments.
 */
using EasyStorage.Common.Infrastructure.Exceptions;

namespace EasyStorage.Common.Infrastructure.Cli;

public class CliServiceException : EasyStorageBaseException
{
    public CliServiceException(string commandName, int exitCode, string targetFilePath, string arguments)
        : base($"{commandName} failed with exit code {exitCode}: {targetFilePath} {arguments}")
    {
        AddExceptionDetail(nameof(commandName), commandName);
        AddExceptionDetail(nameof(exitCode), exitCode);
        AddExceptionDetail(nameof(targetFilePath), targetFilePath);
        AddExceptionDetail(nameof(arguments), arguments);
    }
}
