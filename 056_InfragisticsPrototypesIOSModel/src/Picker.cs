using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using System;

namespace Infragistics.Prototypes.IOS.Model
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Picker : global::Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<global::Infragistics.Prototypes.IOS.Model.PickerItem, global::Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs>, global::Infragistics.Prototypes.IOS.Model.IDisplaysPicker
    {
        #region Static Fields
        public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance = new global::Infragistics.Models.Data.DataType("Infragistics.Prototypes.IOS.Model", "Picker", global::Infragistics.Models.Data.DataTypeKind.Class, typeof(global::Infragistics.Prototypes.IOS.Model.Picker), typeof(global::Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<global::Infragistics.Prototypes.IOS.Model.PickerItem, global::Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs>), null, (global::Infragistics.Models.Data.DataType t) => {
            return new global::Infragistics.Prototypes.IOS.Model.Picker();
        }, global::Infragistics.Prototypes.IOS.Model.Picker.LoadTypeMembers);
        
        public static readonly global::Infragistics.Models.Data.DataProperty ShowPickerProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "ShowPicker", typeof(bool), false);
        
        public static readonly global::Infragistics.Models.Data.DataProperty AlignProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Align", global::Infragistics.Prototypes.Model.Views.Primitives.TextAlignmentDataType.Instance, ((System.Windows.TextAlignment)(1)));
        #endregion // Static Fields

        #region Instance Fields
        private bool _showPicker;
        
        private System.Windows.TextAlignment _align;
        #endregion // Instance Fields

        #region Static Methods
        protected static void LoadDefault(global::Infragistics.Models.Data.DataObject obj)
        {
            global::Infragistics.Prototypes.IOS.Model.Picker pic = (global::Infragistics.Prototypes.IOS.Model.Picker)obj;
            global::Infragistics.Prototypes.IOS.Model.PickerItem item1 = pic.CreateItem();
            item1.Text = "Item 1";
            item1.IsSelected = true;

            global::Infragistics.Prototypes.IOS.Model.PickerItem item2 = pic.CreateItem();
            
            item2.Text = "Item 2";
            
            pic.SelectItem(item1);
            pic.Items.Add(item1);
            pic.Items.Add(item2);

            pic.FontFamily = Model.ThemeDefaultValues.FontFamily;
            pic.ShowPicker = true;
        }
        #endregion // Static Methods

        #region Constructors
        static Picker()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            global::Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata metadata = new global::Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();

            metadata.Width = double.NaN;
            
            metadata.Height = double.NaN;
            
            metadata.Index = 3;
            metadata.Category = global::Infragistics.Prototypes.Model.Views.Design.ControlCategory.Data;
            global::Infragistics.Models.Data.DataCollection<global::System.String> searchTerms = metadata.SearchTerms;
            searchTerms.Capacity = 2;
            searchTerms.Add("Selector");
            searchTerms.Add("Combobox");
            
            metadata.ControlName = global::Infragistics.Prototypes.IOS.Model.SR.Picker;
            
            metadata.LoadDefault = global::Infragistics.Prototypes.IOS.Model.Picker.LoadDefault;
            metadata.HasHorizontalAutoSize = true;
            
            metadata.HasVerticalAutoSize = true;
            
            metadata.ImageResource = "IOSPickerImage";
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
            
            DataObjectImpl.SetMetadataCapacity(ShowPickerProperty, 1);
            global::Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata dataPropertyMetadata = new global::Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            dataPropertyMetadata.Description = global::Infragistics.Prototypes.IOS.Model.SR.ShowPicker;
            DataObjectImpl.AddMetadata(ShowPickerProperty, dataPropertyMetadata);
            
            DataObjectImpl.SetMetadataCapacity(AlignProperty, 1);
            global::Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata dataPropertyMetadata0 = new global::Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            dataPropertyMetadata0.Description = global::Infragistics.Prototypes.IOS.Model.SR.TextAlignment;
            DataObjectImpl.AddMetadata(AlignProperty, dataPropertyMetadata0);
        }
        
        public Picker() : 
                base() {
            this.Initialize();
        }
        #endregion // Constructors

        #region Static Private
        private static void LoadTypeMembers(global::Infragistics.Models.Data.DataType type, global::Infragistics.Models.Data.DataCollection<global::Infragistics.Models.Data.DataMember> collection) {
            collection.Capacity = 2;
            collection.Add(ShowPickerProperty);
            collection.Add(AlignProperty);
        }
        #endregion // Static Private

        #region Overrides/Implements
        /// <summary>
        /// Gets the type instance that represents the declaring type of this instance.
        /// </summary>
        /// <returns>An instance of a type assignable to <see cref="T:Infragistics.Models.Data.DataType"/> that represents the declaring type.</returns>
        public override global::Infragistics.Models.Data.DataType GetDataType() {
            return DataTypeInstance;
        }
        
        protected override void WriteValues(IDataPropertyWriter writer) {
            writer.WriteBool(ShowPickerProperty, this._showPicker);
            writer.WriteObject(AlignProperty, this._align);
            base.WriteValues(writer);
        }
        
        protected override object GetValue(DataProperty prop, bool createDefaultInstance) {
            switch (prop.Name.Length) {
            case 5:
                if ((prop == AlignProperty)) {
                    return this.Align;
                }
                break;
            case 10:
                if ((prop == ShowPickerProperty)) {
                    return this.ShowPicker;
                }
                break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        
        protected override void SetValue(DataProperty prop, object value) {
            switch (prop.Name.Length) {
            case 5:
                if ((prop == AlignProperty)) {
                    this.Align = ((System.Windows.TextAlignment)(value));
                    return;
                }
                break;
            case 10:
                if ((prop == ShowPickerProperty)) {
                    this.ShowPicker = ((bool)(value));
                    return;
                }
                break;
            }
            base.SetValue(prop, value);
        }
        #endregion // Overrides/Implements

        #region Private
        private void Initialize() {
            this.Align = ((System.Windows.TextAlignment)(1));
        }
        #endregion // Private

        #region Methods
        #region Methods
        protected virtual global::Infragistics.Prototypes.IOS.Model.PickerItem CreateItem() {
            return new global::Infragistics.Prototypes.IOS.Model.PickerItem();
        }
        
        protected override global::Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs CreateItemEventArgs(global::Infragistics.Prototypes.IOS.Model.PickerItem item) {
            return new global::Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs(item);
        }
        
        protected override System.Windows.Media.Color GetDefaultForeground() {
            return System.Windows.Media.Color.FromArgb(255, 62, 69, 87);
        }
        
        protected override double GetDefaultFontSize() {
            return 16;
        }
        
        protected override global::Infragistics.Prototypes.Model.Views.Controls.FontStyle GetDefaultFontStyle() {
            return global::Infragistics.Prototypes.Model.Views.Controls.FontStyle.Regular;
        }
        #endregion // Methods

        #endregion // Methods

        #region Properties
        public bool ShowPicker {
            get {
                return this._showPicker;
            }
            set {
                if ((this._showPicker != value)) {
                    DataObjectImpl.SetValue(this, ShowPickerProperty, value, ref this._showPicker);
                }
            }
        }
        
        public System.Windows.TextAlignment Align {
            get {
                return this._align;
            }
            set {
                if ((this._align != value)) {
                    DataObjectImpl.SetValue(this, AlignProperty, value, ref this._align);
                }
            }
        }
        #endregion // Properties
    }
}
namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Picker : global::Infragistics.Prototypes.IOS.Model.Picker
    {
        #region Static Fields
        public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance = new global::Infragistics.Models.Data.DataType("Infragistics.Prototypes.IOS.Model.IOS7", "Picker", global::Infragistics.Models.Data.DataTypeKind.Class, typeof(global::Infragistics.Prototypes.IOS.Model.IOS7.Picker), typeof(global::Infragistics.Prototypes.IOS.Model.Picker), null, (global::Infragistics.Models.Data.DataType t) => {
            return new global::Infragistics.Prototypes.IOS.Model.IOS7.Picker();
        }, null);
        #endregion // Static Fields

        #region Constructors
        static Picker()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            global::Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata metadata = new global::Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();

            metadata.Width = double.NaN;
            
            metadata.Height = double.NaN;
            
            metadata.Index = 3;
            metadata.Category = global::Infragistics.Prototypes.Model.Views.Design.ControlCategory.Data;
            global::Infragistics.Models.Data.DataCollection<global::System.String> searchTerms = metadata.SearchTerms;
            searchTerms.Capacity = 2;
            searchTerms.Add("Selector");
            searchTerms.Add("Combobox");
            
            metadata.ControlName = global::Infragistics.Prototypes.IOS.Model.SR.Picker;
            
            metadata.HasHorizontalAutoSize = true;
            
            metadata.HasVerticalAutoSize = true;
            
            metadata.LoadDefault = global::Infragistics.Prototypes.IOS.Model.Picker.LoadDefault;
            metadata.ImageResource = "IOSPickerImage";
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }
        
        public Picker() : 
                base() {
        }
        #endregion // Constructors

        #region Overrides/Implements
        /// <summary>
        /// Gets the type instance that represents the declaring type of this instance.
        /// </summary>
        /// <returns>An instance of a type assignable to <see cref="T:Infragistics.Models.Data.DataType"/> that represents the declaring type.</returns>
        public override global::Infragistics.Models.Data.DataType GetDataType() {
            return DataTypeInstance;
        }
        #endregion // Overrides/Implements

        #region Methods
        #region Methods
        protected override global::Infragistics.Prototypes.Model.Views.Controls.FontStyle GetDefaultFontStyle() {
            return global::Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold;
        }
        
        protected override double GetDefaultFontSize() {
            return 14;
        }
        
        protected override System.Windows.Media.Color GetDefaultForeground() {
            return System.Windows.Media.Color.FromArgb(255, 88, 85, 85);
        }
        
        protected override global::Infragistics.Prototypes.IOS.Model.PickerItem CreateItem() {
            return new global::Infragistics.Prototypes.IOS.Model.IOS7.PickerItem();
        }
        #endregion // Methods

        #endregion // Methods
    }
}
