/*
 * List item for one sale. The title is built once as the number plus the reference in parentheses,
 * so '1001' and 'R-5' give '1001 (R-5)'. SubTitle is never assigned and stays null.
 */
using System;

namespace EasyStorage.Mobile.Core.Models.OperatorTasks.TaskTypes.Pick;

public class OperatorTaskMultiPickSaleItemModel : OperatorTaskMultiGroupReferencedItemModel
{
    public OperatorTaskMultiPickSaleItemModel(Guid id, string number, string reference)
    {
        Id = id;
        Number = number;
        Reference = reference;
        Title = $"{number} ({reference})";
    }

    public Guid Id { get; }
    public string Number { get; }
    public string Reference { get; }
    public override string Title { get; }
    public override string SubTitle { get; }
}
