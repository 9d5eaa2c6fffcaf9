/*
 * Request model that carries a list of Guid identifiers and is tied by its generic base to
 * FinishControlResponse.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class FinishControlRequest : EasyStorageApiRequest<FinishControlResponse>
    {
        /// <summary>
        /// Starts as an empty list, not null, when nothing assigns it.
        /// </summary>
        public List<Guid> SalesIds { get; set; } = new List<Guid>();
    }
}
