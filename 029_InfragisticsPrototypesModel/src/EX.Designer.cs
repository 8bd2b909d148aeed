namespace Infragistics.Prototypes.Model {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class EX {
        
        private static global::System.Resources.ResourceManager _resourceManager;
        
        private static object _internalSyncObject;
        
        private static global::System.Globalization.CultureInfo _resourceCulture;
        
        internal EX() {
        }

        internal static object InternalSyncObject {
            get {
                if ((object.ReferenceEquals(_internalSyncObject, null))) {
                    global::System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                }
                return _internalSyncObject;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(_resourceManager, null))) {
                    global::System.Threading.Monitor.Enter(InternalSyncObject);
                    try {
                        if ((object.ReferenceEquals(_resourceManager, null))) {
                            global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("Infragistics.Prototypes.Model.EX", typeof(EX).Assembly));
                        }
                    }
                    finally {
                        global::System.Threading.Monitor.Exit(InternalSyncObject);
                    }
                }
                return _resourceManager;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }
        
        internal static string CallbackFailed {
            get {
                return ResourceManager.GetString("CallbackFailed", _resourceCulture);
            }
        }
        
        internal static string OptionalAccessException {
            get {
                return ResourceManager.GetString("OptionalAccessException", _resourceCulture);
            }
        }
        
        internal static string TypeMustBeAnEnum {
            get {
                return ResourceManager.GetString("TypeMustBeAnEnum", _resourceCulture);
            }
        }
        
        internal static string BoundsNotSupportedOnObjectOfType(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("BoundsNotSupportedOnObjectOfType", _resourceCulture), arg0);
        }
        
        internal static string InvalidBoundsFormat(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("InvalidBoundsFormat", _resourceCulture), arg0);
        }
        
        internal static string InvalidPositionFormat(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("InvalidPositionFormat", _resourceCulture), arg0);
        }
        
        internal class ResourceNames {
            
            internal const string BoundsNotSupportedOnObjectOfType = "BoundsNotSupportedOnObjectOfType";
            
            internal const string CallbackFailed = "CallbackFailed";
            
            internal const string InvalidBoundsFormat = "InvalidBoundsFormat";
            
            internal const string InvalidPositionFormat = "InvalidPositionFormat";
            
            internal const string OptionalAccessException = "OptionalAccessException";
            
            internal const string TypeMustBeAnEnum = "TypeMustBeAnEnum";
        }
    }
}
