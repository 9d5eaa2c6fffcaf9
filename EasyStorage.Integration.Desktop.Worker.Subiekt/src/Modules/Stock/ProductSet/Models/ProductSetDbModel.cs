/*
 * Row that Dapper fills from the product-set query: one set's identity columns paired with one
 * component's id, quantity and stock type, so a set spans several rows.
 */
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Enums;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.ProductSet.Models;

public class ProductSetDbModel
{
    public int tw_Id { get; set; }
    public string tw_Symbol { get; set; }
    public string tw_Nazwa { get; set; }
    public string ?tw_PodstKodKresk { get; set; }
    public int Component_tw_Id { get; set; }
    public double Component_kpl_Liczba { get; set; }
    public SubiektStockItemType Component_tw_rodzaj { get; set; }
}
