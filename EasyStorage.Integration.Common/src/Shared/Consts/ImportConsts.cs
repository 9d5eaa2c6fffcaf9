/*
 * Default values for the integration options: fixed separators and paging limits as compile-time
 * constants, and default text values read through methods. Every method except the product comment
 * one reads a property of Resources.Shared. That property's ResourceManager lookup uses
 * Resources.Shared.Culture or, when it is null, the current UI culture, so the returned string can
 * differ by culture.
 */
namespace EasyStorage.Integration.Common.Shared.Consts
{
    public static class ImportConsts
    {
        #region Default Integration options

        /// <summary>
        /// Constants are inlined into callers at compile time, so a change here reaches other
        /// assemblies only after they are rebuilt.
        /// </summary>
        public const string ProductReferencePartsSeparator = "/";
        public const string ProductNamePartsSeparator = " ";

        public const int PurchasesImportMaxResults = 5000;
        public const int SalesImportMaxResults = 5000;
        public const int ProductsImportPageSize = 100;

        /// <summary>
        /// These are methods rather than constants because resource values are only known at run
        /// time.
        /// </summary>
        public static string GetInWmsTextDefault() => Resources.Shared.InWmsTextDefault;
        public static string GetSendToWmsTextDefault() => Resources.Shared.SendToWmsTextDefault;
        public static string GetLegacyWmsActionTextDefault() => Resources.Shared.WmsLegacyActionTextDefault;
        public static string GetLegacyWmsNumberTextDefault() => Resources.Shared.WmsLegacyNumberTextDefault;
        public static string GetLegacyWmsStateTextDefault() => Resources.Shared.WmsLegacyStateTextDefault;
        public static string GetWmsSaleActionTextDefault() => Resources.Shared.WmsSaleActionTextDefault;
        public static string GetWmsSaleNumberTextDefault() => Resources.Shared.WmsSaleNumberTextDefault;
        public static string GetWmsSaleStateTextDefault() => Resources.Shared.WmsSaleStateTextDefault;
        public static string GetWmsParcelTrackingNumbersTextDefault() => Resources.Shared.WmsParcelTrackingNumbersTextDefault;
        public static string GetWmsPurchaseActionTextDefault() => Resources.Shared.WmsPurchaseActionTextDefault;
        public static string GetWmsPurchaseNumberTextDefault() => Resources.Shared.WmsPurchaseNumberTextDefault;
        public static string GetWmsPurchaseStateTextDefault() => Resources.Shared.WmsPurchaseStateTextDefault;
        public static string GetSendToWmsPurchaseTextDefault() => Resources.Shared.SendToWmsPurchaseTextDefault;
        public static string GetSendToWmsSaleTextDefault() => Resources.Shared.SendToWmsSaleTextDefault;
        /// <summary>
        /// The only default here that returns string.Empty instead of doing a resource lookup.
        /// </summary>
        public static string GetProductCommentOwnFieldNameDefault() => string.Empty;
        public static string GetDocumentCategoryAttributeNameForDocumentCreatedByWms() => Resources.Shared.DocumentCategoryAttributeNameForDocumentCreatedByWms;
        public static string GetWmsProductSetAsProductAttributeNameDefault() => Resources.Shared.WmsProductSetAsProductAttributeNameDefault;
        public static string GetWmsProductSetAsProductAttributeValueDefault() => Resources.Shared.WmsProductSetAsProductAttributeValueDefault;

        #endregion
    }
}
