namespace EasyStorage.Common.Infrastructure.Excel.Resources
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Import {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Import() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EasyStorage.Common.Infrastructure.Excel.Resources.Import", typeof(Import).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ErrorSavingData {
            get {
                return ResourceManager.GetString("ErrorSavingData", resourceCulture);
            }
        }
        
        public static string ImportCompleted {
            get {
                return ResourceManager.GetString("ImportCompleted", resourceCulture);
            }
        }
        
        public static string ImportFailed {
            get {
                return ResourceManager.GetString("ImportFailed", resourceCulture);
            }
        }
        
        public static string ImportImportedFileHasErrors {
            get {
                return ResourceManager.GetString("ImportImportedFileHasErrors", resourceCulture);
            }
        }
        
        public static string ImportInfo {
            get {
                return ResourceManager.GetString("ImportInfo", resourceCulture);
            }
        }
        
        public static string ImportMaxRowsLimitExceeded {
            get {
                return ResourceManager.GetString("ImportMaxRowsLimitExceeded", resourceCulture);
            }
        }
        
        public static string MapperBooleanFalse {
            get {
                return ResourceManager.GetString("MapperBooleanFalse", resourceCulture);
            }
        }
        
        public static string MapperBooleanTrue {
            get {
                return ResourceManager.GetString("MapperBooleanTrue", resourceCulture);
            }
        }
        
        public static string NoTabsToImport {
            get {
                return ResourceManager.GetString("NoTabsToImport", resourceCulture);
            }
        }
        
        public static string OperationTypeAdd {
            get {
                return ResourceManager.GetString("OperationTypeAdd", resourceCulture);
            }
        }
        
        public static string OperationTypeReplace {
            get {
                return ResourceManager.GetString("OperationTypeReplace", resourceCulture);
            }
        }
        
        public static string StartImport {
            get {
                return ResourceManager.GetString("StartImport", resourceCulture);
            }
        }
        
        public static string TitleChooseDataToImport {
            get {
                return ResourceManager.GetString("TitleChooseDataToImport", resourceCulture);
            }
        }
        
        public static string ValidatorAnyRequiredField {
            get {
                return ResourceManager.GetString("ValidatorAnyRequiredField", resourceCulture);
            }
        }
        
        public static string ValidatorDuplicatedValue {
            get {
                return ResourceManager.GetString("ValidatorDuplicatedValue", resourceCulture);
            }
        }
        
        public static string ValidatorGreaterThan {
            get {
                return ResourceManager.GetString("ValidatorGreaterThan", resourceCulture);
            }
        }
        
        public static string ValidatorMaxLength {
            get {
                return ResourceManager.GetString("ValidatorMaxLength", resourceCulture);
            }
        }
        
        public static string ValidatorRequired {
            get {
                return ResourceManager.GetString("ValidatorRequired", resourceCulture);
            }
        }
        
        public static string ValidatorValueNotFound {
            get {
                return ResourceManager.GetString("ValidatorValueNotFound", resourceCulture);
            }
        }
        
        public static string ValidatorValueOutOfRange {
            get {
                return ResourceManager.GetString("ValidatorValueOutOfRange", resourceCulture);
            }
        }
    }
}
