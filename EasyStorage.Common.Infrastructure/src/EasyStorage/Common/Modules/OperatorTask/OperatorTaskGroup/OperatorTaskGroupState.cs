/*
 * State of an operator task group as the server reports it; the mobile client only carries it.
 */
namespace EasyStorage.Common.Modules.OperatorTask.OperatorTaskGroup;

public enum OperatorTaskGroupState
{
}
