/*
 * Request for the containers on one location, narrowed by a filter string and paged by Skip and
 * Take, all fixed at construction.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskStocktakeView
{
    public class GetContainersOnLocationRequest : EasyStorageApiRequest<GetContainersOnLocationResponse>
    {
        public Guid LocationId { get; }

        public string Filter { get; }

        public int Skip { get; }

        public int Take { get; }

        public GetContainersOnLocationRequest(Guid locationId, string filter, int skip, int take)
        {
            LocationId = locationId;
            Filter = filter;
            Skip = skip;
            Take = take;
        }
    }
}
