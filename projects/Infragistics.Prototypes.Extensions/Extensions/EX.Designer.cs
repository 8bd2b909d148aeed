namespace Infragistics.Prototypes.Extensions {
    using System.Globalization;
    using System.Resources;
    
    /// <summary>
    /// Strongly typed string resources list.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0")]
    internal class EX {
        
        private static global::System.Resources.ResourceManager _resourceManager;
        private static object _internalSyncObject;
        
        private static global::System.Globalization.CultureInfo _resourceCulture;
        
        internal EX() {
        }
        
        internal static object InternalSyncObject {
            get {
                if (object.ReferenceEquals(_internalSyncObject, null)) {
                    System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                }
                return _internalSyncObject;
            }
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(_resourceManager, null)) {
                    lock (InternalSyncObject) {
                        if (object.ReferenceEquals(_resourceManager, null)) {
                            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Infragistics.Prototypes.Extensions.EX", typeof(EX).Assembly);
                            System.Threading.Interlocked.Exchange(ref _resourceManager, temp);
                        }
                    }
                }
                return _resourceManager;
            }
        }
        
        /// <summary>
        ///   Gets or sets the culture used to resolve resource strings.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }
        
        internal static string AsyncOperationFailed {
            get {
                return ResourceManager.GetString("AsyncOperationFailed", _resourceCulture);
            }
        }
        
        internal static string InvalidCalcMarkupSyntax {
            get {
                return ResourceManager.GetString("InvalidCalcMarkupSyntax", _resourceCulture);
            }
        }
        
        internal static string InvalidCalcMarkupSyntaxMustProvideExpression {
            get {
                return ResourceManager.GetString("InvalidCalcMarkupSyntaxMustProvideExpression", _resourceCulture);
            }
        }
        
        internal static string InvalidResXMarkupSyntaxMustProvideKey {
            get {
                return ResourceManager.GetString("InvalidResXMarkupSyntaxMustProvideKey", _resourceCulture);
            }
        }
        
        internal static string InvalidTypeMarkupSyntaxMustProvideTypeName {
            get {
                return ResourceManager.GetString("InvalidTypeMarkupSyntaxMustProvideTypeName", _resourceCulture);
            }
        }
        
        internal static string OnTrimmedToolTipOnlySupportedOnTextBlocks {
            get {
                return ResourceManager.GetString("OnTrimmedToolTipOnlySupportedOnTextBlocks", _resourceCulture);
            }
        }
        
        internal static string TypeMustBeAnEnum {
            get {
                return ResourceManager.GetString("TypeMustBeAnEnum", _resourceCulture);
            }
        }
        
        internal static string FoundElementIsNotOfType(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ResourceManager.GetString("FoundElementIsNotOfType", _resourceCulture), arg0, arg1, arg2);
        }
        
        internal static string InvalidResXMarkupSyntax(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("InvalidResXMarkupSyntax", _resourceCulture), arg0);
        }
        
        internal static string ItemOfPathWasNotFound(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ItemOfPathWasNotFound", _resourceCulture), arg0, arg1);
        }
        
        internal static string NoKeyInResourceManager(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("NoKeyInResourceManager", _resourceCulture), arg0, arg1);
        }
        
        internal static string NoKeyInResourceManagerUnderResourceName(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ResourceManager.GetString("NoKeyInResourceManagerUnderResourceName", _resourceCulture), arg0, arg1, arg2);
        }
        
        internal static string NoResourceManagerPropertyOnType(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("NoResourceManagerPropertyOnType", _resourceCulture), arg0);
        }
        
        internal static string NoResourceManagerUnderResourceName(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("NoResourceManagerUnderResourceName", _resourceCulture), arg0);
        }
        
        internal static string UnresolvableResourceManagerType(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("UnresolvableResourceManagerType", _resourceCulture), arg0);
        }
        
        internal static string UnresolvableType(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("UnresolvableType", _resourceCulture), arg0);
        }
        
        /// <summary>
        ///   Provides strongly-typed access to resource string names.
        /// </summary>
        internal class ResourceNames {
            
            internal const string AsyncOperationFailed = "AsyncOperationFailed";
            
            internal const string FoundElementIsNotOfType = "FoundElementIsNotOfType";
            
            internal const string InvalidCalcMarkupSyntax = "InvalidCalcMarkupSyntax";
            
            internal const string InvalidCalcMarkupSyntaxMustProvideExpression = "InvalidCalcMarkupSyntaxMustProvideExpression";
            
            internal const string InvalidResXMarkupSyntax = "InvalidResXMarkupSyntax";
            
            internal const string InvalidResXMarkupSyntaxMustProvideKey = "InvalidResXMarkupSyntaxMustProvideKey";
            
            internal const string InvalidTypeMarkupSyntaxMustProvideTypeName = "InvalidTypeMarkupSyntaxMustProvideTypeName";
            
            internal const string ItemOfPathWasNotFound = "ItemOfPathWasNotFound";
            
            internal const string NoKeyInResourceManager = "NoKeyInResourceManager";
            
            internal const string NoKeyInResourceManagerUnderResourceName = "NoKeyInResourceManagerUnderResourceName";
            
            internal const string NoResourceManagerPropertyOnType = "NoResourceManagerPropertyOnType";
            
            internal const string NoResourceManagerUnderResourceName = "NoResourceManagerUnderResourceName";
            
            internal const string OnTrimmedToolTipOnlySupportedOnTextBlocks = "OnTrimmedToolTipOnlySupportedOnTextBlocks";
            
            internal const string TypeMustBeAnEnum = "TypeMustBeAnEnum";
            
            internal const string UnresolvableResourceManagerType = "UnresolvableResourceManagerType";
            
            internal const string UnresolvableType = "UnresolvableType";
        }
    }
}
