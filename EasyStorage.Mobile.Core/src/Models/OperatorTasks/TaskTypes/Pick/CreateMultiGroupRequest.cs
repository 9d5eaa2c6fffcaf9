/*
 * Internal request model holding only a sequence of sale ids.
 */
using System;
using System.Collections.Generic;

namespace EasyStorage.Mobile.Core.Models.OperatorTasks.TaskTypes.Pick;

internal class CreateMultiGroupRequest
{
    public IEnumerable<Guid> SalesIds { get; set; }
}
