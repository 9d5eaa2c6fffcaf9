/*
 * Lifecycle of an operator task, from created through in progress to completed. Ready is Created and
 * Executing is InProgress under the names the delivery screens use: a container to release is a task
 * not yet started, a released one a task under way.
 */
namespace EasyStorage.Common.Modules.OperatorTask.OperatorTask;

public enum TaskState
{
    Created = 0,
    Ready = Created,
    InProgress = 2,
    Executing = InProgress,
    Completed = 4
}
