/*
 * Derives an IOS7 button from the rounded button, changing only defaults and metadata. LoadDefault
 * runs the base loader and then replaces the text. The GetDefault overrides remove the corner
 * radius and border and change the colors and font. The static constructor registers a DataType
 * with no new members, so TextAlignment and its storage come from the base class.
 */
namespace Infragistics.Prototypes.IOS.Model.IOS7 {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Button : Infragistics.Prototypes.IOS.Model.Button {
        
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance;
        
        /// <summary>
        /// Hides the base static LoadDefault, and the call order matters. The base sets Text to
        /// SR.RoundedButton and sets the theme FontFamily; Text is then overwritten, leaving
        /// SR.SystemButton with the theme font family.
        /// </summary>
        new public static void LoadDefault(Infragistics.Models.Data.DataObject dataObject) {
            Infragistics.Prototypes.IOS.Model.Button.LoadDefault(dataObject);
            Button typedObj = ((Button)(dataObject));
            typedObj.Text = SR.SystemButton;
        }
        
        protected override System.Windows.Media.Color GetDefaultForeground() {
            return System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(0)), ((byte)(122)), ((byte)(255)));
        }
        
        protected override System.Windows.Media.Color GetDefaultBackground() {
            return System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)), ((byte)(255)));
        }
        
        protected override Infragistics.Prototypes.Model.Views.Controls.FontStyle GetDefaultFontStyle() {
            return Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold;
        }
        
        /// <summary>
        /// Corner radius 0 replaces the base's 8. The border thickness override below also sets 0,
        /// a default the base class here does not override.
        /// </summary>
        protected override System.Windows.CornerRadius GetDefaultCornerRadius() {
            return new System.Windows.CornerRadius(((double)(0)));
        }
        
        protected override System.Windows.Thickness GetDefaultBorderThickness() {
            return new System.Windows.Thickness(((double)(0)));
        }
        
        /// <summary>
        /// 17 points replaces the base's 13, and the style override above changes Italic to Bold.
        /// </summary>
        protected override double GetDefaultFontSize() {
            return ((double)(17));
        }
        
        static Button() {
            DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.IOS.Model.IOS7", "Button", Infragistics.Models.Data.DataTypeKind.Object, typeof(Button), typeof(Infragistics.Prototypes.IOS.Model.Button), null, (t) => new Button(), null, null);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata meta0 = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
            // The starting size is 80 by 30 instead of the base's 90 by 44. Index, minimum size,
            // search term and default event match the base. LoadDefault is bound to this class's
            // own method rather than the base's.
            meta0.Width = ((double)(80));
            meta0.Height = ((double)(30));
            meta0.Index = ((int)(0));
            meta0.MinWidth = ((int)(16));
            meta0.MinHeight = ((int)(16));
            meta0.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Data;
            meta0.LoadDefault = new System.Action<Infragistics.Models.Data.DataObject>(LoadDefault);
            Infragistics.Models.Data.DataCollection<global::System.String> meta1 = meta0.SearchTerms;
            meta1.Capacity = ((int)(1));
            meta1.Add("Command");
            meta0.DefaultEvent = Infragistics.Prototypes.Model.Views.Control.ClickEvent;
            meta0.ControlName = SR.SystemButton;
            meta0.TextProperty = Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty;
            meta0.ImageResource = "IOS7ButtonImage";
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, meta0);
        }
        
        /// <summary>
        /// The base constructor runs first and calls Initialize, so TextAlignment starts at Center
        /// here too.
        /// </summary>
        public Button() {
        }
        
        public override Infragistics.Models.Data.DataType GetDataType() {
            return DataTypeInstance;
        }
    }
}
