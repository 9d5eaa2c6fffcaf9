/*
 * Carries the sale's SaleProductStatsModel rows, shaped exactly like the container stats response,
 * in a list that stays null until set.
 */
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.Models;
using System.Collections.Generic;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView
{
    public class GetSaleProductStatsResponse
    {
        public List<SaleProductStatsModel> SaleProductStats { get; set; }
    }
}
