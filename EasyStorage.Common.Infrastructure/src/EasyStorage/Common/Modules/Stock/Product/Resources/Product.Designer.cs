namespace EasyStorage.Common.Modules.Stock.Product.Resources {
using System;
using System.ComponentModel;
using System.Resources;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[System.Diagnostics.DebuggerNonUserCodeAttribute()]
[System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
public class Product {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal Product() {
    }
    
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Resources.ResourceManager ResourceManager {
        get {
            if (object.Equals(null, resourceMan)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EasyStorage.Common.Modules.Stock.Product.Resources.Product", typeof(Product).Assembly);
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
    
    public static string ProductDisplayPartOwnerReferenceName {
        get {
            return ResourceManager.GetString("ProductDisplayPartOwnerReferenceName", resourceCulture);
        }
    }
    
    public static string ProductDisplayPartBarcodeName {
        get {
            return ResourceManager.GetString("ProductDisplayPartBarcodeName", resourceCulture);
        }
    }

    public static string ProductDisplayPartCodeName {
        get {
            return ResourceManager.GetString("ProductDisplayPartCodeName", resourceCulture);
        }
    }
    
    public static string ProductDisplayPartNameName {
        get {
            return ResourceManager.GetString("ProductDisplayPartNameName", resourceCulture);
        }
    }

    public static string ProductDisplayPartReferenceName {
        get {
            return ResourceManager.GetString("ProductDisplayPartReferenceName", resourceCulture);
        }
    }
    
    public static string ProductMatchPartCode {
        get {
            return ResourceManager.GetString("ProductMatchPartCode", resourceCulture);
        }
    }
    
    public static string ProductMatchPartBarcode {
        get {
            return ResourceManager.GetString("ProductMatchPartBarcode", resourceCulture);
        }
    }

    public static string ProductDisplayPartMeasurementUnit {
        get {
            return ResourceManager.GetString("ProductDisplayPartMeasurementUnit", resourceCulture);
        }
    }
}
}
