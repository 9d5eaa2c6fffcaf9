/*
 * Abstract base that gives multi-group list items a read-only title and subtitle.
 */
namespace EasyStorage.Mobile.Core.Models.OperatorTasks;

public abstract class OperatorTaskMultiGroupReferencedItemModel
{
    public abstract string Title { get; }
    public abstract string SubTitle { get; }
}
