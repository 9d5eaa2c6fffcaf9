/*
 * Lifecycle of an operator task, from created through ready and in progress to completed.
 */
namespace EasyStorage.Common.Modules.OperatorTask.OperatorTask;

public enum TaskState
{
    Created = 0,
    Ready = 1,
    InProgress = 2,
    Executing = 3,
    Completed = 4
}
