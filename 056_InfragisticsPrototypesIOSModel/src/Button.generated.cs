/*
 * Models a button type for the designer's data framework. The static constructor runs once per
 * type and registers three things: a DataType, the type's one extra TextAlignment property, and
 * design metadata. LoadTypeMembers later reports that property as the type's only own member.
 * Instances route the framework's generic GetValue, SetValue and WriteValues calls to the typed
 * TextAlignment property and pass every other property to the base class. The GetDefault overrides
 * supply the starting font size, font style, colors and corner radius, and LoadDefault fills in
 * text and font family for a newly placed control.
 */
namespace Infragistics.Prototypes.IOS.Model {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Button : Infragistics.Prototypes.Model.Views.Controls.Button {
        
        /// <summary>
        /// Type descriptor returned by GetDataType. It must be assigned before
        /// TextAlignmentProperty, because creating that property takes this descriptor as its
        /// owner.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance;
        
        public static readonly Infragistics.Models.Data.DataProperty TextAlignmentProperty;

        /// <summary>
        /// Backing field for TextAlignment. It starts at the enum's zero value, Left, until
        /// Initialize sets it to Center.
        /// </summary>
        private System.Windows.TextAlignment _textAlignment;
        
        /// <summary>
        /// Used as the metadata's LoadDefault callback. The cast throws InvalidCastException if the
        /// DataObject passed in is not this Button or a subclass of it.
        /// </summary>
        public static void LoadDefault(Infragistics.Models.Data.DataObject dataObject) {
            Button typedObj = ((Button)(dataObject));
            typedObj.Text = SR.RoundedButton;
            typedObj.FontFamily = ThemeDefaultValues.FontFamily;
        }
        
        /// <summary>
        /// Each of these overrides replaces one default of the base control class for this type,
        /// for example a 13-point italic font. The IOS7 subclass overrides several of them again.
        /// </summary>
        protected override double GetDefaultFontSize() {
            return ((double)(13));
        }
        
        protected override Infragistics.Prototypes.Model.Views.Controls.FontStyle GetDefaultFontStyle() {
            return Infragistics.Prototypes.Model.Views.Controls.FontStyle.Italic;
        }
        
        protected override System.Windows.Media.Color GetDefaultForeground() {
            // All three colors are fully opaque (alpha 255); only their RGB components differ.
            return System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(81)), ((byte)(102)), ((byte)(145)));
        }
        
        protected override System.Windows.Media.Color GetDefaultBackground() {
            return System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(247)), ((byte)(247)), ((byte)(247)));
        }
        
        protected override System.Windows.Media.Color GetDefaultBorderColor() {
            return System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(171)), ((byte)(171)), ((byte)(171)));
        }
        
        protected override System.Windows.CornerRadius GetDefaultCornerRadius() {
            return new System.Windows.CornerRadius(((double)(8)));
        }
        
        static Button() {
            // The lambda is the factory for new instances, and LoadTypeMembers supplies the
            // own-member list. This statement must come before the next one, because the property
            // created there needs this descriptor as its owner.
            DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.IOS.Model", "Button", Infragistics.Models.Data.DataTypeKind.Object, typeof(Button), typeof(Infragistics.Prototypes.Model.Views.Controls.Button), null, (t) => new Button(), LoadTypeMembers, null);
            // The registered default, Center, is the same value Initialize assigns, so a new
            // instance and the declared default agree.
            TextAlignmentProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "TextAlignment", Infragistics.Prototypes.Model.Views.Primitives.TextAlignmentDataType.Instance, System.Windows.TextAlignment.Center, Infragistics.Models.Data.DataPropertyFlags.None);
            // Capacity 1 matches the single AddMetadata call made for the type further down.
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            // The design metadata gives a starting size of 90 by 44 and a minimum of 16 by 16. The
            // type is listed first (Index 0) in the Data category, has "Command" as its only
            // search term and uses Click as its default event.
            Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata meta0 = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
            meta0.Width = ((double)(90));
            meta0.Height = ((double)(44));
            meta0.Index = ((int)(0));
            meta0.MinWidth = ((int)(16));
            meta0.MinHeight = ((int)(16));
            meta0.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Data;
            meta0.LoadDefault = LoadDefault;
            Infragistics.Models.Data.DataCollection<global::System.String> meta1 = meta0.SearchTerms;
            meta1.Capacity = ((int)(1));
            meta1.Add("Command");
            meta0.DefaultEvent = Infragistics.Prototypes.Model.Views.Control.ClickEvent;
            meta0.ControlName = SR.RoundedButton;
            // Ties the designer's editable text to the inherited TextProperty.
            meta0.TextProperty = Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty;
            meta0.ImageResource = "IOSButtonImage";
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, meta0);
            // Same capacity-then-add pattern as for the type, here for the property's single
            // description entry.
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(TextAlignmentProperty, ((int)(1)));
            Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata meta2 = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            meta2.Description = SR.TextAlignment;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(TextAlignmentProperty, meta2);
        }
        
        public Button() {
            // Initialize runs the property setter. The field starts at Left, so Center counts as a
            // change and the value is stored through DataObjectImpl.SetValue.
            this.Initialize();
        }
        
        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection) {
            // Capacity 1 for the one member added. This relies on the static constructor having
            // already assigned TextAlignmentProperty.
            collection.Capacity = 1;
            collection.Add(TextAlignmentProperty);
        }
        
        public override Infragistics.Models.Data.DataType GetDataType() {
            return DataTypeInstance;
        }
        
        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer) {
            // This type's own value is written before base.WriteValues, so TextAlignment comes
            // ahead of the inherited properties in the output.
            writer.WriteObject(TextAlignmentProperty, this._textAlignment);
            base.WriteValues(writer);
        }
        
        protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance) {
            // "TextAlignment" has 13 characters, so the length test is a cheap filter.
            // ReferenceEquals then confirms the exact descriptor, so any other property with a
            // 13-character name falls through to the base class.
            int id = prop.Name.Length;
            if (((id == 13) 
                        && object.ReferenceEquals(prop, TextAlignmentProperty))) {
                return this.TextAlignment;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        
        protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value) {
            int id = prop.Name.Length;
            if (((id == 13) 
                        && object.ReferenceEquals(prop, TextAlignmentProperty))) {
                // Unboxing throws InvalidCastException if value is not a boxed TextAlignment, and
                // NullReferenceException if value is null.
                this.TextAlignment = ((System.Windows.TextAlignment)(value));
                return;
            }
            base.SetValue(prop, value);
        }
        
        private void Initialize() {
            this.TextAlignment = System.Windows.TextAlignment.Center;
        }
        
        public System.Windows.TextAlignment TextAlignment {
            get {
                return this._textAlignment;
            }
            set {
                // An equal value skips the helper entirely. Otherwise DataObjectImpl.SetValue
                // receives the field by ref so it can assign the new value itself.
                if ((this._textAlignment != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue<System.Windows.TextAlignment>(this, TextAlignmentProperty, value, null, ref this._textAlignment);
                }
            }
        }
    }
}
