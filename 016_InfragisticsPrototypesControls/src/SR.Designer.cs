namespace Infragistics.Prototypes.Controls {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   <see href="http://dmksoftware.codeplex.com/wikipage?title=Strongly%20Typed%20Resource%20Builder%20Ex%20Enhancements%20to%20Generated%20Code">More information.</see>
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0"), 
     global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class SR {
        
        private static global::System.Resources.ResourceManager _resourceManager;
        
        private static object _internalSyncObject;
        
        private static global::System.Globalization.CultureInfo _resourceCulture;

        internal SR() {
        }
        
        internal static object InternalSyncObject {
            get {
                if (object.ReferenceEquals(SR._internalSyncObject, null)) {
                    object obj = new object();
                    object obj2 = global::System.Threading.Interlocked.CompareExchange(ref SR._internalSyncObject, obj, null);
                }
                return SR._internalSyncObject;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(SR._resourceManager, null)) {
                    lock(SR.InternalSyncObject) {
                        if (object.ReferenceEquals(SR._resourceManager, null)) {
                            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Infragistics.Prototypes.Controls.SR", typeof(SR).Assembly);
                            global::System.Resources.ResourceManager temp2 = global::System.Threading.Interlocked.Exchange<global::System.Resources.ResourceManager>(ref SR._resourceManager, temp);
                        }
                    }
                }
                return SR._resourceManager;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return SR._resourceCulture;
            }
            set {
                SR._resourceCulture = value;
            }
        }

        internal static string ContextMenuItemExportCurrent {
            get {
                return SR.ResourceManager.GetString("ContextMenuItemExportCurrent", SR._resourceCulture);
            }
        }

        internal static string ContextMenuItemExportCurrent_LightSuffix {
            get {
                return SR.ResourceManager.GetString("ContextMenuItemExportCurrent_LightSuffix", SR._resourceCulture);
            }
        }

        internal static string ContextMenuItemExportCurrent_Suffix {
            get {
                return SR.ResourceManager.GetString("ContextMenuItemExportCurrent_Suffix", SR._resourceCulture);
            }
        }

        internal static string DoubleBufferedImage_Loading {
            get {
                return SR.ResourceManager.GetString("DoubleBufferedImage_Loading", SR._resourceCulture);
            }
        }

        internal static string DrawerPanel_UnexpectedVerticalAlignment {
            get {
                return SR.ResourceManager.GetString("DrawerPanel_UnexpectedVerticalAlignment", SR._resourceCulture);
            }
        }

        internal static string DrawerPanel_UnknownDockValue {
            get {
                return SR.ResourceManager.GetString("DrawerPanel_UnknownDockValue", SR._resourceCulture);
            }
        }

        internal static string DrawerPanel_UnknownHorizontalAlignment {
            get {
                return SR.ResourceManager.GetString("DrawerPanel_UnknownHorizontalAlignment", SR._resourceCulture);
            }
        }

        internal static string DrawerPanel_UnkownDock {
            get {
                return SR.ResourceManager.GetString("DrawerPanel_UnkownDock", SR._resourceCulture);
            }
        }

        internal static string EditInPlaceWatermarkedTextBox_ToolTip {
            get {
                return SR.ResourceManager.GetString("EditInPlaceWatermarkedTextBox_ToolTip", SR._resourceCulture);
            }
        }

        internal static string PopupMessage_Cancel {
            get {
                return SR.ResourceManager.GetString("PopupMessage_Cancel", SR._resourceCulture);
            }
        }

        internal static string PopupMessage_No {
            get {
                return SR.ResourceManager.GetString("PopupMessage_No", SR._resourceCulture);
            }
        }

        internal static string PopupMessage_Ok {
            get {
                return SR.ResourceManager.GetString("PopupMessage_Ok", SR._resourceCulture);
            }
        }

        internal static string PopupMessage_Yes {
            get {
                return SR.ResourceManager.GetString("PopupMessage_Yes", SR._resourceCulture);
            }
        }

        internal static string PopupMessageDialog_MessageHeader {
            get {
                return SR.ResourceManager.GetString("PopupMessageDialog_MessageHeader", SR._resourceCulture);
            }
        }

        internal static string WatermarkedTextBox_DefaultWatermarkText {
            get {
                return SR.ResourceManager.GetString("WatermarkedTextBox_DefaultWatermarkText", SR._resourceCulture);
            }
        }

        internal static string WatermarkedTextBox_TemplatePartIsOfIncorrectType {
            get {
                return SR.ResourceManager.GetString("WatermarkedTextBox_TemplatePartIsOfIncorrectType", SR._resourceCulture);
            }
        }

        internal static string EditInPlaceWatermarkedTextBox_TrimmedToolTip(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("EditInPlaceWatermarkedTextBox_TrimmedToolTip", SR._resourceCulture), new object[] {
                        arg0});
        }

        internal class ResourceNames {
            
            internal const string ContextMenuItemExportCurrent = "ContextMenuItemExportCurrent";
            
            internal const string ContextMenuItemExportCurrent_LightSuffix = "ContextMenuItemExportCurrent_LightSuffix";
            
            internal const string ContextMenuItemExportCurrent_Suffix = "ContextMenuItemExportCurrent_Suffix";
            
            internal const string DoubleBufferedImage_Loading = "DoubleBufferedImage_Loading";
            
            internal const string DrawerPanel_UnexpectedVerticalAlignment = "DrawerPanel_UnexpectedVerticalAlignment";
            
            internal const string DrawerPanel_UnknownDockValue = "DrawerPanel_UnknownDockValue";
            
            internal const string DrawerPanel_UnknownHorizontalAlignment = "DrawerPanel_UnknownHorizontalAlignment";
            
            internal const string DrawerPanel_UnkownDock = "DrawerPanel_UnkownDock";
            
            internal const string EditInPlaceWatermarkedTextBox_ToolTip = "EditInPlaceWatermarkedTextBox_ToolTip";
            
            internal const string EditInPlaceWatermarkedTextBox_TrimmedToolTip = "EditInPlaceWatermarkedTextBox_TrimmedToolTip";
            
            internal const string PopupMessage_Cancel = "PopupMessage_Cancel";
            
            internal const string PopupMessage_No = "PopupMessage_No";
            
            internal const string PopupMessage_Ok = "PopupMessage_Ok";
            
            internal const string PopupMessage_Yes = "PopupMessage_Yes";
            
            internal const string PopupMessageDialog_MessageHeader = "PopupMessageDialog_MessageHeader";
            
            internal const string WatermarkedTextBox_DefaultWatermarkText = "WatermarkedTextBox_DefaultWatermarkText";
            
            internal const string WatermarkedTextBox_TemplatePartIsOfIncorrectType = "WatermarkedTextBox_TemplatePartIsOfIncorrectType";
        }
    }
}
