/*
 * Regroups product lines so that lines whose product's unit allows merging are combined per
 * product and product set. Merge first checks that every line's ProductId appears in the details
 * list. It then passes each non-mergeable line through on its own and collects the mergeable lines
 * into groups. The line type T is carried through untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Common.Models;

namespace EasyStorage.Common.Modules.Stock.Product.Services;

public class ProductLinesMergeService
{
    public class ProductDetailModel
    {
        public ProductDetailModel(Guid productId, int measurementUnitId)
        {
            ProductId = productId;
            MeasurementUnitId = measurementUnitId;
        }

        public Guid ProductId { get; }
        public int MeasurementUnitId { get; }
    }

    public class ProductToMerge<T>
    {
        public ProductToMerge(Guid productId, T productLine, Guid? productSetId = null)
        {
            ProductId = productId;
            ProductLine = productLine;
            ProductSetId = productSetId;
        }

        public Guid ProductId { get; }
        public T ProductLine { get; }
        public Guid? ProductSetId { get; }
    }

    public class MergedProductModel<T>
    {
        public MergedProductModel(Guid productId, Guid? productSetId, List<T> productsToMerge, bool merged = false)
        {
            ProductId = productId;
            ProductSetId = productSetId;
            Merged = merged;
            ProductsToMerge = productsToMerge;
        }

        public Guid ProductId { get; }
        public Guid? ProductSetId { get; }
        public bool Merged { get; }
        public List<T> ProductsToMerge { get; }
    }

    public List<MergedProductModel<T>> Merge<T>(
        List<ProductDetailModel> productsDetails,
        List<ProductToMerge<T>> productsToMerge)
    {
        var missingProductsFromInput = productsToMerge.Select(sp => sp.ProductId)
            .Except(productsDetails.Select(pd => pd.ProductId)).ToList();
        if (missingProductsFromInput.Any())
        {
            // Except yields each missing id once. An empty list of lines never throws.
            throw new EasyStorageProductLinesMergeMissingProductsException(missingProductsFromInput);
        }

        // A product counts as mergeable if any of its detail entries has a mergeable unit, which
        // in the unit catalogue means only ProductEach.
        var productIdsThatNeedToBeMerged = productsDetails
            .Where(p => MeasurementUnit.MeasurementUnit.CanMergeProduct(p.MeasurementUnitId))
            .Select(x => x.ProductId)
            .Distinct()
            .ToList();

        // Non-merged lines come first, one per model with Merged false, in input order. The merged
        // groups follow, so the output order can differ from the input order.
        var mergedResult = new List<MergedProductModel<T>>();

        // 2. Zwróć pozosałe produkty w kolejności
        mergedResult.AddRange(productsToMerge
            .Where(p => !productIdsThatNeedToBeMerged.Contains(p.ProductId))
            .Select(p => new MergedProductModel<T>(p.ProductId, p.ProductSetId, new List<T> {p.ProductLine}))
        );

        // 3. Zastąp pozycje nowymi które skłądają się ze starych wg. ProductId
        var mergedProductLines = productsToMerge
            .Where(p => productIdsThatNeedToBeMerged.Contains(p.ProductId))
            .GroupBy(p => new
            {
                p.ProductId,
                p.ProductSetId,
            })
            .Select(p => new MergedProductModel<T>(
                p.Key.ProductId,
                p.Key.ProductSetId,
                p.Select(e => e.ProductLine).ToList(),
                true)
            );
        // Groups keep the order in which they first appear, and lines keep input order within each
        // group. A group of one line is still flagged Merged. For example, lines A1 (each), B
        // (metre) and A2 (each) in one set give [B], then [A1, A2]. If A2 belonged to another set,
        // it would form its own group.
        mergedResult.AddRange(mergedProductLines);

        return mergedResult;
    }
}
