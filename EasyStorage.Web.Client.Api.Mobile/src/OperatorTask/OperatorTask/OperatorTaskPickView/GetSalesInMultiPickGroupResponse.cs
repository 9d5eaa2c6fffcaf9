/*
 * Reply whose Sales list is set only through the constructor and is read-only afterwards; each
 * sale gives its Guid, sale number and reference.
 */
using System;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView
{
    public class GetSalesInMultiPickGroupResponse
    {
        public GetSalesInMultiPickGroupResponse(List<SaleModel> sales)
        {
            Sales = sales;
        }

        public List<SaleModel> Sales { get; }
        
        public class SaleModel
        {
            public Guid Id { get; set; }

            public string SaleNumber { get; set; }

            public string Reference { get; set; }
        }
    }
}
