/*
 * Immutable product description, built once through the constructor, which validates the required
 * text and normalizes the rest. The product group, supplier and additional barcodes are kept in
 * private fields and exposed only through the Get methods, which return already completed tasks.
 * ProductGroupReference and SupplierReference read straight from those same fields. Width, depth
 * and height are passed through unchanged as Optional values.
 */
using EasyStorage.Common.Infrastructure.Optional;
using EasyStorage.Integration.Common.Modules.Purchase.Supplier;
using EasyStorage.Integration.Common.Modules.Stock.ProductGroup;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EasyStorage.Integration.Common.Modules.Stock.Product
{
    public class ProductImport : IProductImport
    {
        /// <summary>
        /// JsonProperty under the field's own name makes Newtonsoft serialize this private field;
        /// the two fields below are marked the same way.
        /// </summary>
        [JsonProperty(nameof(_productGroup))]
        private readonly IProductGroupImport? _productGroup;

        [JsonProperty(nameof(_supplier))]
        private readonly ISupplierImport? _supplier;

        [JsonProperty(nameof(_additionalBarcodes))]
        private readonly List<IProductAdditionalBarcodeImport>? _additionalBarcodes;

        public string Reference { get; }
        public string Name { get; }
        public string Code { get; }
        public string? Barcode { get; }
        public string? Description { get; }
        public string? Brand { get; }
        public decimal Weight { get; }
        public string? WeightMeasurementUnitSymbol { get; }
        public string? SizeMeasurementUnitSymbol { get; }
        public Optional<decimal> Width { get; }
        public Optional<decimal> Depth { get; }
        public Optional<decimal> Height { get; }
        public string? MeasurementUnitSymbol { get; }
        /// <summary>
        /// Derived from the stored group, so it is null when no group was given; SupplierReference
        /// below works the same way.
        /// </summary>
        public string? ProductGroupReference => _productGroup?.Reference;
        public string? SupplierReference => _supplier?.Reference;
        public string? ImagePrimaryMediumUrl { get; }
        public string? Comment { get; }
        public bool IsVirtual { get; }
        public int? SizeMeasurementUnitId { get; }

        public ProductImport(
            string reference,
            string code,
            string name,
            string barcode,
            string description,
            string brand,
            decimal weight,
            string weightMeasurementUnitSymbol,
            string sizeMeasurementUnitSymbol,
            Optional<decimal> width,
            Optional<decimal> depth,
            Optional<decimal> height,
            string measurementUnitSymbol,
            IProductGroupImport? productGroup,
            ISupplierImport? supplier,
            List<IProductAdditionalBarcodeImport>? additionalBarcodes,
            string? imagePrimaryMediumUrl = null,
            string? comment = null,
            bool isVirtual = false,
            int? sizeMeasurementUnitId = null
        )
        {
            // The three required values are checked before anything is assigned; null, empty or
            // whitespace-only input throws ArgumentException.
            if (string.IsNullOrWhiteSpace(reference))
            {
                throw new ArgumentException(nameof(reference));
            }

            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException(nameof(name));
            }

            if (string.IsNullOrWhiteSpace(code))
            {
                throw new ArgumentException(nameof(code));
            }

            Reference = reference.Trim();
            Name = name.Trim();
            Code = code.Trim();
            // Unlike the required fields, a blank barcode is normalized to null: null or "  "
            // gives null, while " 590 " gives "590".
            Barcode = string.IsNullOrWhiteSpace(barcode?.Trim()) ? null : barcode.Trim();
            Description = description?.Trim();
            Brand = brand?.Trim();
            Weight = weight;
            WeightMeasurementUnitSymbol = weightMeasurementUnitSymbol?.Trim();
            Width = width;
            Depth = depth;
            Height = height;
            // The image URL and comment are stored as given, without trimming.
            ImagePrimaryMediumUrl = imagePrimaryMediumUrl;
            SizeMeasurementUnitSymbol = sizeMeasurementUnitSymbol?.Trim();
            MeasurementUnitSymbol = measurementUnitSymbol?.Trim();
            _productGroup = productGroup;
            _supplier = supplier;
            _additionalBarcodes = additionalBarcodes;
            Comment = comment;
            IsVirtual = isVirtual;
            SizeMeasurementUnitId = sizeMeasurementUnitId;
        }

        /// <summary>
        /// Virtual, so a derived class can supply the group another way; this version wraps the
        /// constructor value in a completed task.
        /// </summary>
        public virtual Task<IProductGroupImport?> GetProductGroup()
        {
            return Task.FromResult(_productGroup);
        }

        public virtual Task<ISupplierImport?> GetSupplier()
        {
            return Task.FromResult(_supplier);
        }

        /// <summary>
        /// Returns the stored list itself rather than a copy, so changes a caller makes to it are
        /// seen by this object.
        /// </summary>
        public Task<List<IProductAdditionalBarcodeImport>?> GetAdditionalBarcodes()
        {
            return Task.FromResult(_additionalBarcodes);
        }
    }
}
