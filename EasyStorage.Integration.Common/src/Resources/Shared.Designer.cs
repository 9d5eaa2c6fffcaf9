namespace EasyStorage.Integration.Common.Resources {
    /// <summary>
    ///   Klasa zasobu wymagająca określenia języka itd.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Shared {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Shared() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie klasy ResourceManager używanej przez tę klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EasyStorage.Integration.Common.Resources.Shared", typeof(Shared).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Przesłania bieżącą właściwość CurrentUICulture bieżącego wątku dla wszystkich
        ///   przypadków przeszukiwania zasobów za pomocą tej klasy zasobu wymagającej sprecyzowania
        ///   języka.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wms-in.
        /// </summary>
        internal static string InWmsTextDefault {
            get {
                return ResourceManager.GetString("InWmsTextDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wms-send.
        /// </summary>
        internal static string SendToWmsTextDefault {
            get {
                return ResourceManager.GetString("SendToWmsTextDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wms-action.
        /// </summary>
        internal static string WmsSaleActionTextDefault {
            get {
                return ResourceManager.GetString("WmsSaleActionTextDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wms-number.
        /// </summary>
        internal static string WmsSaleNumberTextDefault {
            get {
                return ResourceManager.GetString("WmsSaleNumberTextDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wms-state.
        /// </summary>
        internal static string WmsSaleStateTextDefault {
            get {
                return ResourceManager.GetString("WmsSaleStateTextDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wms-in.
        /// </summary>
        internal static string SendToWmsPurchaseTextDefault {
            get {
                return ResourceManager.GetString("SendToWmsPurchaseTextDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wms-send.
        /// </summary>
        internal static string SendToWmsSaleTextDefault {
            get {
                return ResourceManager.GetString("SendToWmsSaleTextDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Favourite document categories.
        /// </summary>
        internal static string DocumentCategoryAttributeNameForDocumentCreatedByWms {
            get {
                return ResourceManager.GetString("DocumentCategoryAttributeNameForDocumentCreatedByWms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wms-action.
        /// </summary>
        internal static string WmsPurchaseActionTextDefault {
            get {
                return ResourceManager.GetString("WmsPurchaseActionTextDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wms-number.
        /// </summary>
        internal static string WmsPurchaseNumberTextDefault {
            get {
                return ResourceManager.GetString("WmsPurchaseNumberTextDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wms-state.
        /// </summary>
        internal static string WmsPurchaseStateTextDefault {
            get {
                return ResourceManager.GetString("WmsPurchaseStateTextDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wms-action.
        /// </summary>
        internal static string WmsLegacyActionTextDefault {
            get {
                return ResourceManager.GetString("WmsLegacyActionTextDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EasyStorage.wms-number.
        /// </summary>
        internal static string WmsLegacyNumberTextDefault {
            get {
                return ResourceManager.GetString("WmsLegacyNumberTextDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wms-state.
        /// </summary>
        internal static string WmsLegacyStateTextDefault {
            get {
                return ResourceManager.GetString("WmsLegacyStateTextDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Produkt Zestawiony.
        /// </summary>
        internal static string WmsProductSetAsProductAttributeNameDefault {
            get {
                return ResourceManager.GetString("WmsProductSetAsProductAttributeNameDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tak.
        /// </summary>
        internal static string WmsProductSetAsProductAttributeValueDefault {
            get {
                return ResourceManager.GetString("WmsProductSetAsProductAttributeValueDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wms-tracking-numbers.
        /// </summary>
        internal static string WmsParcelTrackingNumbersTextDefault {
            get {
                return ResourceManager.GetString("WmsParcelTrackingNumbersTextDefault", resourceCulture);
            }
        }
    }
}
