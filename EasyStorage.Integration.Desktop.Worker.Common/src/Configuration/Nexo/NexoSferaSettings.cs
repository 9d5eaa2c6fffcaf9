/*
 * A settings type with no members, so it carries no values.
 */
namespace EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Configuration.Nexo;

public class NexoSferaSettings
{
}
