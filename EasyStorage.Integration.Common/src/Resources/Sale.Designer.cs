namespace EasyStorage.Integration.Common.Resources {
    /// <summary>
    ///   Klasa zasobu wymagająca określenia języka itd.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Sale {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Sale() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie klasy ResourceManager używanej przez tę klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EasyStorage.Integration.Common.Resources.Sale", typeof(Sale).Assembly);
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
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New.
        /// </summary>
        public static string SaleStatusNew {
            get {
                return ResourceManager.GetString("SaleStatusNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incomplete Allocation.
        /// </summary>
        public static string SaleStatusIncompleteAllocation {
            get {
                return ResourceManager.GetString("SaleStatusIncompleteAllocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allocated.
        /// </summary>
        public static string SaleStatusAllocated {
            get {
                return ResourceManager.GetString("SaleStatusAllocated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picking.
        /// </summary>
        public static string SaleStatusPicking {
            get {
                return ResourceManager.GetString("SaleStatusPicking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Partially Picked.
        /// </summary>
        public static string SaleStatusPartiallyPicked {
            get {
                return ResourceManager.GetString("SaleStatusPartiallyPicked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picked.
        /// </summary>
        public static string SaleStatusPicked {
            get {
                return ResourceManager.GetString("SaleStatusPicked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verified.
        /// </summary>
        public static string SaleStatusVerified {
            get {
                return ResourceManager.GetString("SaleStatusVerified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Partially Dispatched.
        /// </summary>
        public static string SaleStatusPartiallyDispatched {
            get {
                return ResourceManager.GetString("SaleStatusPartiallyDispatched", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dispatched.
        /// </summary>
        public static string SaleStatusDispatched {
            get {
                return ResourceManager.GetString("SaleStatusDispatched", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancelled.
        /// </summary>
        public static string SaleStatusCancelled {
            get {
                return ResourceManager.GetString("SaleStatusCancelled", resourceCulture);
            }
        }
    }
}
