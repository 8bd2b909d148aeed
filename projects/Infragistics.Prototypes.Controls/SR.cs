using System;
using System.Globalization;
using System.Resources;
using System.Threading;

namespace Infragistics.Prototypes.Controls {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0")]
    public partial class SR {
        
        public partial class ResourceNames {
            
            /// <summary>
            ///   Looks up a localized string similar to Could not find image based on the following Uri: {0}.
            /// </summary>
            public const string ImageNotFound = "ImageNotFound";
            
            /// <summary>
            ///   Looks up a localized string similar to Found {0} but no-one has registered an effect implementation yet. You need to reference Infragistics.Prototypes.Controls.Effects.SL.dll..
            /// </summary>
            public const string NoEffectImplementationRegistered = "NoEffectImplementationRegistered";
            
            /// <summary>
            ///   Looks up a localized string similar to Path {0} does not contain object: {1}.
            /// </summary>
            public const string ObjectNotFoundInImage = "ObjectNotFoundInImage";
            
            /// <summary>
            ///   Looks up a localized string similar to Renderer or its child is already configured..
            /// </summary>
            public const string RendererAlreadyConfigured = "RendererAlreadyConfigured";
            
            /// <summary>
            ///   Looks up a localized string similar to Renderer is not configured yet. Configure the renderer with Name first..
            /// </summary>
            public const string RendererNotConfiguredYet = "RendererNotConfiguredYet";
            
            /// <summary>
            ///   Looks up a localized string similar to Snap to cycle detected while moving to: {0}.
            /// </summary>
            public const string SnapToCycleDetected = "SnapToCycleDetected";

            /// <summary>
            ///   Looks up a localized string similar to Template not defined for type: {0}.
            /// </summary>
            public const string TemplateNotDefined = "TemplateNotDefined";
        }
        
        private static global::System.Resources.ResourceManager _resourceManager;
        
        private static object _internalSyncObject;
        
        private static global::System.Globalization.CultureInfo _resourceCulture;
        
		#region private methods
        /// <summary>
        ///   Return the current internal sync object.
        /// </summary>
        public static object InternalSyncObject {
            get {
                if (object.ReferenceEquals(_internalSyncObject, null)) {
                    object localSyncObject = new object();
                    global::System.Threading.Interlocked.CompareExchange<object>(ref _internalSyncObject, localSyncObject, null);
                }
                return _internalSyncObject;
            }
        }
        #endregion
        #region Public read-only static properties

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(_resourceManager, null)) {
                    lock(InternalSyncObject) {
                        if (object.ReferenceEquals(_resourceManager, null)) { 
                            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Infragistics.Prototypes.Controls.SR", typeof(SR).Assembly);
                            global::System.Resources.ResourceManager original = global::System.Threading.Interlocked.Exchange<global::System.Resources.ResourceManager>(ref _resourceManager, temp);
                        }
                    }
                }
                return _resourceManager;
            }
        }

        /// <summary>
        ///   Gets or sets the culture for the resouce manager for the current instance.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }
        
        #endregion
        
        #region Public read-only static resource properties

        /// <summary>
        ///   Looks up a localized string similar to Renderer or its child is already configured..
        /// </summary>
        public static string RendererAlreadyConfigured {
            get {
                return ResourceManager.GetString("RendererAlreadyConfigured", _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Renderer is not configured yet. Configure the renderer with Name first..
        /// </summary>
        public static string RendererNotConfiguredYet {
            get {
                return ResourceManager.GetString("RendererNotConfiguredYet", _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Snap to cycle detected while moving to: {0}.
        /// </summary>
        public static string SnapToCycleDetected {
            get {
                return ResourceManager.GetString("SnapToCycleDetected", _resourceCulture);
            }
        }
        #endregion
        
        #region Public static resource methods

        /// <summary>
        ///   This is a strongly-typed resource method  overload for the resource: 
        ///    Looks up a localized string similar to Could not find image based on the following Uri: {0}.
        /// </summary>
        /// <param name="arg0">0st argument of type: System.Object</param>
        public static string ImageNotFound(Object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ImageNotFound", _resourceCulture), arg0);
        }

        /// <summary>
        ///   This is a strongly-typed resource method  overload for the resource: 
        ///    Looks up a localized string similar to Found {0} but no-one has registered an effect implementation yet. You need to reference Infragistics.Prototypes.Controls.Effects.SL.dll..
        /// </summary>
        /// <param name="arg0">0st argument of type: System.Object</param>
        public static string NoEffectImplementationRegistered(Object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("NoEffectImplementationRegistered", _resourceCulture), arg0);
        }

        /// <summary>
        ///   This is a strongly-typed resource method  overload for the resource: 
        ///    Looks up a localized string similar to Path {0} does not contain object: {1}.
        /// </summary>
        /// <param name="arg0">0st argument of type: System.Object</param>
        /// <param name="arg1">1st argument of type: System.Object</param>
        public static string ObjectNotFoundInImage(Object arg0, Object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ObjectNotFoundInImage", _resourceCulture), arg0, arg1);
        }

        /// <summary>
        ///   This is a strongly-typed resource method  overload for the resource: 
        ///    Looks up a localized string similar to Template not defined for type: {0}.
        /// </summary>
        /// <param name="arg0">0st argument of type: System.Object</param>
        public static string TemplateNotDefined(Object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("TemplateNotDefined", _resourceCulture), arg0);
        }
        #endregion
    }
}
