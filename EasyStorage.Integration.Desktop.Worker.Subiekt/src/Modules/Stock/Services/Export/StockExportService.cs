/*
 * Builds one combined list of stock import entities from product and product-set exports.
 * ExportStock reads the flags in the settings and, for each enabled kind, awaits the matching
 * export service with the same connection string, paging values and own-field names. Products are
 * added first and sets after them, so the order of the list follows that sequence. The two calls
 * run one after the other rather than in parallel. Both services come in through the constructor
 * and are kept for the life of the instance.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EasyStorage.Integration.Common.Modules.Stock.Shared;
using EasyStorage.Integration.Common.Shared.ImportEntity;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Stock.Subiekt;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.Product.Services.Export;
using EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.ProductSet.Services.Export;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Stock.Services.Export
{
    public class StockExportService
    {
        private readonly ProductExportService _productExportService;
        private readonly ProductSetExportService _productSetExportService;

        public StockExportService(
            ProductExportService productExportService,
            ProductSetExportService productSetExportService)
        {
            _productExportService = productExportService;
            _productSetExportService = productSetExportService;
        }

        /// <summary>
        /// Returns an empty list when both ExportProducts and ExportProductsSets are false, and in
        /// that case neither service is called.
        /// </summary>
        public async Task<List<IImportEntity<StockItemImportEntityReference>>> ExportStock(
            SubiektGetStockItemsForExportSettings settings)
        {
            var result = new List<IImportEntity<StockItemImportEntityReference>>();
            
            // ExactProductId is wrapped in a one-element list, so 42 becomes a list holding 42.
            // When it has no value, null is passed instead.
            if (settings.ExportProducts)
            {
                // Products resume from LastImportedProductId while sets use
                // LastImportedProductSetId. PageNumber and PageSize are shared by both calls.
                var exportedProducts = await _productExportService.ExportProducts(
                    settings.ConnectionString,
                    settings.PageNumber,
                    settings.PageSize,
                    settings.LastImportedProductId,
                    settings.WmsProductSetAsProductOwnFieldName,
                    settings.WmsProductSetAsProductOwnFieldValue,
                    settings.ProductCommentOwnFieldName,
                    settings.ExactProductId.HasValue ? new List<int>  { settings.ExactProductId.Value } : null,
                    settings.WmsProductWidthOwnFieldName,
                    settings.WmsProductHeightOwnFieldName,
                    settings.WmsProductDepthOwnFieldName,
                    settings.ProductImportDefaultSizeMeasurementUnitId);
                
                result.AddRange(exportedProducts);
            }

            if (settings.ExportProductsSets)
            {
                // Unlike the product call, ExactProductSetId is passed on as it is, without being
                // wrapped in a list.
                var exportedProductsSets = await _productSetExportService.ExportProductSets(
                    settings.ConnectionString,
                    settings.PageNumber,
                    settings.PageSize,
                    settings.LastImportedProductSetId,
                    settings.WmsProductSetAsProductOwnFieldName,
                    settings.WmsProductSetAsProductOwnFieldValue,
                    settings.ProductCommentOwnFieldName,
                    settings.ExactProductSetId,
                    settings.WmsProductWidthOwnFieldName,
                    settings.WmsProductHeightOwnFieldName,
                    settings.WmsProductDepthOwnFieldName,
                    settings.ProductImportDefaultSizeMeasurementUnitId);
                
                result.AddRange(exportedProductsSets);
            }

            return result;
        }
    }
}
