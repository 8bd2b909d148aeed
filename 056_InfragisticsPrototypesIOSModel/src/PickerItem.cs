using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.IOS.Model
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class PickerItem : global::Infragistics.Prototypes.Model.Views.Controls.Item
    {
        #region Static Fields
        public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance = new global::Infragistics.Models.Data.DataType("Infragistics.Prototypes.IOS.Model", "PickerItem", global::Infragistics.Models.Data.DataTypeKind.Class, typeof(global::Infragistics.Prototypes.IOS.Model.PickerItem), typeof(global::Infragistics.Prototypes.Model.Views.Controls.Item), null, (global::Infragistics.Models.Data.DataType t) => {
            return new global::Infragistics.Prototypes.IOS.Model.PickerItem();
        }, null);
        #endregion // Static Fields

        #region Constructors
        static PickerItem()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            global::Infragistics.Prototypes.Model.Design.DesignMetadata metadata = new global::Infragistics.Prototypes.Model.Design.DesignMetadata();
            metadata.IsSelectable = false;
            metadata.IsCollapsable = false;
            metadata.ControlName = global::Infragistics.Prototypes.IOS.Model.SR.ItemControlName;
            metadata.IsSubSelectable = true;
            metadata.CanDefineInteractions = false;
            metadata.TextProperty = global::Infragistics.Prototypes.Model.Views.Controls.Item.TextProperty;
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }
        
        public PickerItem() : 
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
    }
}
namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class PickerItem : global::Infragistics.Prototypes.IOS.Model.PickerItem
    {
        #region Static Fields
        public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance = new global::Infragistics.Models.Data.DataType("Infragistics.Prototypes.IOS.Model.IOS7", "PickerItem", global::Infragistics.Models.Data.DataTypeKind.Class, typeof(global::Infragistics.Prototypes.IOS.Model.IOS7.PickerItem), typeof(global::Infragistics.Prototypes.IOS.Model.PickerItem), null, (global::Infragistics.Models.Data.DataType t) => {
            return new global::Infragistics.Prototypes.IOS.Model.IOS7.PickerItem();
        }, null);
        #endregion // Static Fields

        #region Constructors
        static PickerItem()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            global::Infragistics.Prototypes.Model.Design.DesignMetadata metadata = new global::Infragistics.Prototypes.Model.Design.DesignMetadata();
            metadata.IsSelectable = false;
            metadata.IsCollapsable = false;
            metadata.ControlName = global::Infragistics.Prototypes.IOS.Model.SR.ItemControlName;
            metadata.IsSubSelectable = true;
            metadata.CanDefineInteractions = false;
            metadata.TextProperty = global::Infragistics.Prototypes.Model.Views.Controls.Item.TextProperty;
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }
        
        public PickerItem() : 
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
    }
}
