/*
 * Exposes localized control strings. Each property asks the shared ResourceManager for the
 * resource whose key is the same-named constant in ResourceNames, always passing _resourceCulture,
 * so every string follows the culture held in that field. The single method fetches a format
 * string the same way and fills in one argument. Nothing is cached here: each access performs a
 * fresh lookup.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Threading;
namespace Infragistics.Prototypes.Controls {
    
    
    partial class SR {
        /// <summary>
        /// When the manager has no resource under this key, ResourceManager.GetString returns null.
        /// The same holds for every property below, so callers may receive null rather than an
        /// exception.
        /// </summary>
        internal static string ContextMenuItemExportCurrent {
            get { return ResourceManager.GetString(ResourceNames.ContextMenuItemExportCurrent, _resourceCulture); }
        }

        internal static string ContextMenuItemExportCurrent_LightSuffix {
            get { return ResourceManager.GetString(ResourceNames.ContextMenuItemExportCurrent_LightSuffix, _resourceCulture); }
        }

        internal static string ContextMenuItemExportCurrent_Suffix {
            get { return ResourceManager.GetString(ResourceNames.ContextMenuItemExportCurrent_Suffix, _resourceCulture); }
        }

        internal static string DoubleBufferedImage_Loading {
            get { return ResourceManager.GetString(ResourceNames.DoubleBufferedImage_Loading, _resourceCulture); }
        }

        /// <summary>
        /// The four DrawerPanel strings are looked up only by their exact key strings.
        /// DrawerPanel_UnkownDock and DrawerPanel_UnknownDockValue are separate entries, and each
        /// spelling must match the resource name as it stands.
        /// </summary>
        internal static string DrawerPanel_UnexpectedVerticalAlignment {
            get { return ResourceManager.GetString(ResourceNames.DrawerPanel_UnexpectedVerticalAlignment, _resourceCulture); }
        }

        internal static string DrawerPanel_UnknownDockValue {
            get { return ResourceManager.GetString(ResourceNames.DrawerPanel_UnknownDockValue, _resourceCulture); }
        }

        internal static string DrawerPanel_UnknownHorizontalAlignment {
            get { return ResourceManager.GetString(ResourceNames.DrawerPanel_UnknownHorizontalAlignment, _resourceCulture); }
        }

        internal static string DrawerPanel_UnkownDock {
            get { return ResourceManager.GetString(ResourceNames.DrawerPanel_UnkownDock, _resourceCulture); }
        }

        internal static string EditInPlaceWatermarkedTextBox_ToolTip {
            get { return ResourceManager.GetString(ResourceNames.EditInPlaceWatermarkedTextBox_ToolTip, _resourceCulture); }
        }

        /// <summary>
        /// The PopupMessage captions Cancel, No, Ok and Yes are separate keys, so each one can be
        /// localized on its own.
        /// </summary>
        internal static string PopupMessage_Cancel {
            get { return ResourceManager.GetString(ResourceNames.PopupMessage_Cancel, _resourceCulture); }
        }

        internal static string PopupMessage_No {
            get { return ResourceManager.GetString(ResourceNames.PopupMessage_No, _resourceCulture); }
        }

        internal static string PopupMessage_Ok {
            get { return ResourceManager.GetString(ResourceNames.PopupMessage_Ok, _resourceCulture); }
        }

        internal static string PopupMessage_Yes {
            get { return ResourceManager.GetString(ResourceNames.PopupMessage_Yes, _resourceCulture); }
        }

        internal static string PopupMessageDialog_MessageHeader {
            get { return ResourceManager.GetString(ResourceNames.PopupMessageDialog_MessageHeader, _resourceCulture); }
        }

        internal static string WatermarkedTextBox_DefaultWatermarkText {
            get { return ResourceManager.GetString(ResourceNames.WatermarkedTextBox_DefaultWatermarkText, _resourceCulture); }
        }

        internal static string WatermarkedTextBox_TemplatePartIsOfIncorrectType {
            get { return ResourceManager.GetString(ResourceNames.WatermarkedTextBox_TemplatePartIsOfIncorrectType, _resourceCulture); }
        }

        /// <summary>
        /// Fetches the format string under the same culture and substitutes arg0 for the {0}
        /// placeholder. For example, arg0 = 12 turns {0} into "12" formatted under
        /// _resourceCulture. If the resource is missing, format is null and string.Format throws
        /// ArgumentNullException. A placeholder of {1} or higher throws FormatException, because
        /// only one argument is supplied.
        /// </summary>
        internal static string EditInPlaceWatermarkedTextBox_TrimmedToolTip(object arg0) {
            string format = ResourceManager.GetString(ResourceNames.EditInPlaceWatermarkedTextBox_TrimmedToolTip, _resourceCulture);
            return string.Format(_resourceCulture, format, new object[] { arg0 });
        }

        partial class ResourceNames {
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
