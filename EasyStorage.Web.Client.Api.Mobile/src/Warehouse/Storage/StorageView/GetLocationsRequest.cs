/*
 * Pages through locations matching a filter, with Skip and Take fixed at construction. It returns
 * each location's id, barcode and locked state.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageView
{
    public class GetLocationsRequest : EasyStorageApiRequest<GetLocationsResponse>
    {
        public string Filter { get; }
        public int Skip { get; }
        public int Take { get; }

        public GetLocationsRequest(string filter, int skip, int take)
        {
            Filter = filter;
            Skip = skip;
            Take = take;
        }
    }

    public class GetLocationsResponse
    {
        public List<GetLocationsLocation> Locations { get; set; }

        public class GetLocationsLocation
        {
            public Guid Id { get; set; }
            public string Barcode { get; set; }
            public bool IsLocked { get; set; }

        }
    }
}
