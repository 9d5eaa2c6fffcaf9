/*
 * Pages through containers matching a filter, with Skip and Take fixed at construction. It returns
 * each container's id, its own barcode, a location barcode and whether it is locked.
 */
using System;
using System.Collections.Generic;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Warehouse.Storage.StorageView
{
    public class GetContainersRequest : EasyStorageApiRequest<GetContainersResponse>
    {
        public string Filter { get; }
        public int Skip { get; }
        public int Take { get; }

        public GetContainersRequest(string filter, int skip, int take)
        {
            Filter = filter;
            Skip = skip;
            Take = take;
        }
    }

    public class GetContainersResponse
    {
        public List<GetContainersContainer> Containers { get; set; }

        public class GetContainersContainer
        {
            public Guid Id { get; set; }
            public string Barcode { get; set; }
            public string LocationBarcode { get; set; }
            public bool IsLocked { get; set; }
        }
    }
}
