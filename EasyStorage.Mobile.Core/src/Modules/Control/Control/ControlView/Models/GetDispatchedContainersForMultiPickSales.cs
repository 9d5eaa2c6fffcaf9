/*
 * Wraps a sale id list that the constructor sets once; the list itself stays mutable.
 */
using System;
using System.Collections.Generic;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
public class GetDispatchedContainersForMultiPickSales
{
    public List<Guid> SalesIds { get; }

    public GetDispatchedContainersForMultiPickSales(List<Guid> salesIds)
    {
        SalesIds = salesIds;
    }
}
