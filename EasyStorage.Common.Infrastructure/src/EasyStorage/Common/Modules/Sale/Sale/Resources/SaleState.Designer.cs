namespace EasyStorage.Common.Modules.Sale.Sale.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class SaleState {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SaleState() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((EasyStorage.Common.Modules.Sale.Sale.Resources.SaleState.resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EasyStorage.Common.Modules.Sale.Sale.Resources.SaleState", typeof(SaleState).Assembly);
                    EasyStorage.Common.Modules.Sale.Sale.Resources.SaleState.resourceMan = temp;
                }
                return EasyStorage.Common.Modules.Sale.Sale.Resources.SaleState.resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return EasyStorage.Common.Modules.Sale.Sale.Resources.SaleState.resourceCulture;
            }
            set {
                EasyStorage.Common.Modules.Sale.Sale.Resources.SaleState.resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zaalokowane.
        /// </summary>
        public static string Allocated {
            get {
                return ResourceManager.GetString("Allocated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Anulowana.
        /// </summary>
        public static string Cancelled {
            get {
                return ResourceManager.GetString("Cancelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zdyspozonowana.
        /// </summary>
        public static string Dispatched {
            get {
                return ResourceManager.GetString("Dispatched", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Niepełna alokacja.
        /// </summary>
        public static string IncompleteAllocation {
            get {
                return ResourceManager.GetString("IncompleteAllocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nowe.
        /// </summary>
        public static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wstrzymana.
        /// </summary>
        public static string OnHold {
            get {
                return ResourceManager.GetString("OnHold", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Częściowo wydany.
        /// </summary>
        public static string PartiallyDispatched {
            get {
                return ResourceManager.GetString("PartiallyDispatched", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Częściowo skompletowana.
        /// </summary>
        public static string PartiallyPicked {
            get {
                return ResourceManager.GetString("PartiallyPicked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Częściowo skompletowana - Niepełna alokacja.
        /// </summary>
        public static string PartiallyPicked_IncompleteAllocation {
            get {
                return ResourceManager.GetString("PartiallyPicked_IncompleteAllocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Skompletowana.
        /// </summary>
        public static string Picked {
            get {
                return ResourceManager.GetString("Picked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to W trakcie kompletowania.
        /// </summary>
        public static string Picking {
            get {
                return ResourceManager.GetString("Picking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uzupełniona.
        /// </summary>
        public static string Supplemented {
            get {
                return ResourceManager.GetString("Supplemented", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zweryfikowana.
        /// </summary>
        public static string Verified {
            get {
                return ResourceManager.GetString("Verified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zweryfikowana - Inna wartość.
        /// </summary>
        public static string VerifiedDifferentQuantity {
            get {
                return ResourceManager.GetString("VerifiedDifferentQuantity", resourceCulture);
            }
        }
    }
}
