using System;
using System.Collections.Generic;
using System.Linq;
using EasyStorage.Common.Modules.Control.Control;
using EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
using Serilog;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Services
{
    public class MultiPickSalesProductMatchService : IMultiPickSalesProductMatchService
    {
        public MultiPickControlSaleProductMatchedModel GetBestSaleForProductToControl(List<MultiPickSaleControlModel> sales, List<MultiPickSaleProductModel> products, Guid productId, int amount)
        {
            var salesControlStats = GetSaleStats(sales, products);

            var saleIdsWithSelectedProduct = products.Where(p => p.ProductId == productId).Select(p => p.SaleId).Distinct().ToList();
            var saleIdsWithSelectedProductStatsAndAlreadyPartiallyVerified =
                salesControlStats
                    .Where(s => saleIdsWithSelectedProduct.Contains(s.SaleId) && s.ProcessedPercentage > 0)
                    .Select(s => s.SaleId)
                    .Distinct()
                    .ToList();

            //Priorizar as vendas que já começaram em desconferidas e que tenham o mesmo produto que estamos a tentar conferir
            if (saleIdsWithSelectedProductStatsAndAlreadyPartiallyVerified.Any())
            {
                var saleResult =
                    MultiPickControlSaleProductMatchedModel(
                        sales.Where(s => saleIdsWithSelectedProductStatsAndAlreadyPartiallyVerified.Contains(s.SaleId)).ToList(),
                        products,
                        productId,
                        amount,
                        salesControlStats.Where(s => saleIdsWithSelectedProductStatsAndAlreadyPartiallyVerified.Contains(s.SaleId)).ToList());

                if (saleResult != null)
                    return saleResult;
            }

            return MultiPickControlSaleProductMatchedModel(sales, products, productId, amount, salesControlStats);

        }

        private MultiPickControlSaleProductMatchedModel? MultiPickControlSaleProductMatchedModel(
            List<MultiPickSaleControlModel> sales,
            List<MultiPickSaleProductModel> products,
            Guid productId,
            int amount,
            List<SaleControlStatsModel> salesControlStats)
        {
            Guid? saleId;

            //Procurar entre todos os produtos ainda não finalizados / filtrados por productId
            //ordenando primeiro as vendas prontas para serem controladas ou
            //que não estejam no estado pronto para controlar, mas tenham permissão de despacho com produtos faltantes.
            //Depois ordenar pelo campo Priority das vendas


            //Verifica se a venda atual será finalizada
            var firstProductSale = GetSingleSaleProductToFinishSale(sales, products, productId, amount);

            //Verificamos se finalizando a venda atual já acaba satisfazendo as de prioridade baseando no que já foi feito anteriormente
            if (firstProductSale != null)
            {
                saleId = firstProductSale.SaleId;
            }
            else
            {
                //se não encontrou continuar com a logica atual
                var matchedSalesIdsToControl = products
                    .Where(p => p.ProductId == productId && !(p.QuantityControlled + amount > p.QuantityOrdered))
                    .Select(s => s.SaleId)
                    .ToList();

                var matchedSalesToControl = sales.Where(s => matchedSalesIdsToControl.Contains(s.SaleId)).ToList();

                var saleToControl = salesControlStats
                    .Join(matchedSalesToControl, salesStats => salesStats.SaleId, salesToControl => salesToControl.SaleId,
                        (sStats, sControl) => new { saleStats = sStats, saleToControl = sControl })
                    .OrderByDescending(s => (int)s.saleToControl.SaleStateId >= 40 ||
                                s.saleToControl.AllowDispatchWithMissingProducts) // vendas prontas, ou que permitem despacho mesmo c prds faltantes, primeiro
                    .ThenByDescending(s => s.saleStats.Priority)
                    .FirstOrDefault();

                saleId = saleToControl?.saleToControl?.SaleId;
            }


            if (!saleId.HasValue)
                return null;

                        var sale = sales.First(s => s.SaleId == saleId);
                        var product = products.First(p => p.SaleId == saleId && p.ProductId == productId);
                        var productsForThisSale = products.Where(p => p.SaleId == saleId).ToList();

            return new MultiPickControlSaleProductMatchedModel
            {
                ProductId = productId,
                SaleId = sale.SaleId,
                SaleStateId = sale.SaleStateId,
                LocationId = sale.ControlLocation?.Id,
                IsSingleItemControl = product!.QuantityControlled == 0 && productsForThisSale.Count == 1 && amount == 1,
                AllowDispatchWithMissingProducts = sale.AllowDispatchWithMissingProducts
            };
        }

        public List<SaleControlStatsModel> GetSaleStats(
            List<MultiPickSaleControlModel> sales,
            List<MultiPickSaleProductModel> products)
        {
            var salesControlStats = products
                .Join(sales, p => p.SaleId, s => s.SaleId, (p, s) => new { Product = p, Sale = s })
                .GroupBy(p => p.Sale.SaleId)
                .ToList()
                .Select(
                    s => new SaleControlStatsModel
                    {
                        SaleId = s.Key,
                        ProcessedPercentage =
                            (s.Sum(p =>
                                ((double)p.Product.QuantityControlled / (double)p.Product.QuantityOrdered)) /
                             s.Count()) * 100,
                        ProductIndexesCount = s.Count(),
                        AllProductsCount = s.Sum(p => p.Product.QuantityOrdered),
                    })
                .ToList();
            return salesControlStats;
        }

        private MultiPickSaleProductModel? GetSingleSaleProductToFinishSale(List<MultiPickSaleControlModel> sales,
            List<MultiPickSaleProductModel> products, Guid productId, int amount)
        {
            var productsToCheck = products.Where(p => p.ProductId == productId && p.QuantityControlled + amount == p.QuantityOrdered).ToList();
            
            if (!productsToCheck.Any())
                return null;
            
            var productsGroupedBySale = products.GroupBy(p => p.SaleId).ToList();
            
            return productsToCheck
                .Where(p => productsGroupedBySale.Any(rp => 
                    rp.Key == p.SaleId && rp.Where(rpp => rpp.ProductId != p.ProductId).All(rpp => rpp.IsFinished))) // Mas desde que todos os outros produtos da venda atual foram concluídos
                .ToList()
                .Join(sales, product => product.SaleId, sale => sale.SaleId, (product, sale) => new{product, sale})
                .OrderByDescending(s => 
                    (int)s.sale.SaleStateId >= 40 ||
                    s.sale.AllowDispatchWithMissingProducts) // vendas prontas, ou que permitam despacho mesmo c prds faltantes, primeiro
                .ThenBy(s => s.sale.ControlLocation == null) // Ordena as vendas que já tenham prateleira selecionada para vir primeiro
                .ToList()
                .FirstOrDefault()?.product ;
        }
    }
}
