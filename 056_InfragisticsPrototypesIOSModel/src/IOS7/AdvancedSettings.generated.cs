/*
 * Registers a List-derived control that adds no members of its own. The static constructor builds
 * its DataType and attaches one design metadata entry, and GetDataType returns that descriptor.
 */
namespace Infragistics.Prototypes.IOS.Model.IOS7 {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class AdvancedSettings : Infragistics.Prototypes.Model.Views.Controls.List {
        
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance;
        
        static AdvancedSettings() {
            // Passes null where the rounded Button passes its member loader, so this type adds no
            // properties beyond those of List.
            DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.IOS.Model.IOS7", "AdvancedSettings", Infragistics.Models.Data.DataTypeKind.Object, typeof(AdvancedSettings), typeof(Infragistics.Prototypes.Model.Views.Controls.List), null, (t) => new AdvancedSettings(), null, null);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata meta0 = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
            // Width is fixed at 320 while Height is NaN and both auto-size flags are set. The
            // control sits at Index 7 in the Structure category and can be found by searching
            // "Iconlist" or "List".
            meta0.Width = ((double)(320));
            meta0.Height = ((double)(System.Double.NaN));
            meta0.Index = ((int)(7));
            meta0.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Structure;
            meta0.ControlName = SR.AdvancedSettings;
            Infragistics.Models.Data.DataCollection<global::System.String> meta1 = meta0.SearchTerms;
            meta1.Capacity = ((int)(2));
            meta1.Add("Iconlist");
            meta1.Add("List");
            meta0.ImageResource = "IOSAdvancedSettingsImage";
            meta0.HasHorizontalAutoSize = true;
            meta0.HasVerticalAutoSize = true;
            meta0.HideEnableDisableAllIteractionsAction = true;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, meta0);
        }
        
        public AdvancedSettings() {
        }
        
        public override Infragistics.Models.Data.DataType GetDataType() {
            return DataTypeInstance;
        }
    }
}
