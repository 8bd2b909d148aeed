using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.IOS.Model
{
    /// <summary>
    /// Represents an item of a TabBar.
    /// </summary>
    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class TabBarItem : TabItem
    {
        /// <summary>
        /// The DataType metadata object that corresponds to this class.
        /// </summary>
        public static readonly DataType DataTypeInstance;

        /// <summary>
        /// DataProperty for the Icon property.
        /// </summary>
        public static readonly DataProperty IconProperty;

        private Icon _icon;

        /// <summary>
        /// Returns a reference to the containing TabBar, or null if no TabBar exists.
        /// </summary>
        public TabBar TabBar
        {
            get { return ParentControl as TabBar; }
        }

        /// <summary>
        /// A static constructor for TabBarItem.
        /// </summary>
        static TabBarItem()
        {
            	DataTypeInstance = new DataType(
		"Infragistics.Prototypes.IOS.Model", 
		"TabBarItem", 
		DataTypeKind.CompositeType, 
		typeof(TabBarItem), 
		typeof(TabItem), 
		null, 
		(t) => { return new TabBarItem(); }, 
		LoadTypeMembers, 
		null);
	
	IconProperty = DataProperty.Create(DataTypeInstance, "Icon", typeof(Icon), default(Icon), DataPropertyFlags.None);

	DataTypeInstance.SetMetadataCapacity(2);

	var designMetadata = new ContainerDesignMetadata();
	designMetadata.DisplayInToolbox = false;
	designMetadata.IsMovable = false;
	designMetadata.ControlName = "Item";
	designMetadata.IsSubSelectable = true;
	designMetadata.ResizeDirection = Prototypes.Model.Design.ResizeDirections.None;
	designMetadata.IsSelectable = false;
	designMetadata.IsCollapsable = false;
	designMetadata.CanDropInAnotherParentInElementsAndLayers = false;
	designMetadata.TextProperty = TabItem.HeaderProperty;
	designMetadata.Scrollable = true;
	DataTypeInstance.AddMetadata(designMetadata);

	var serializationMetadata = new SerializationMetadata();
	serializationMetadata.Content = ContentProperty;
	DataTypeInstance.AddMetadata(serializationMetadata);
}

        /// <summary>
        /// A static method that loads corresponds to static field 'DataTypeInstance'.
        /// </summary>
        private static void LoadTypeMembers(
	DataType type, 
	DataCollection<DataMember> collection)
{
	collection.Capacity = 1;

	collection.Add(IconProperty);
}

        /// <summary>
        /// Returns the DataType metadata object that corresponds to this class.
        /// </summary>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Writes all data properties for the current object to the given writer object.
        /// </summary>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteDataObject(IconProperty, _icon);

            base.WriteValues(writer);
        }

        /// <summary>
        /// Gets the value for the given property.
        /// </summary>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if ((object)prop == IconProperty) return Icon;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Sets the value for the given property.
        /// </summary>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if ((object)prop == IconProperty) { Icon = (Icon)value; return; }
                    break;
            }

            base.SetValue(prop, value);
        }

        /// <summary>
        /// Gets/sets the Icon property.
        /// </summary>
        public Icon Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                if (_icon != value)
                {
                    SetDataObjectValue<Icon>(IconProperty, value, null, ref _icon);
                }
            }
        }
    }
}
namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    /// <summary>
    /// Represents an item of a TabBar.
    /// </summary>
    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class TabBarItem : Infragistics.Prototypes.IOS.Model.TabBarItem
    {
        /// <summary>
        /// The DataType metadata object that corresponds to this class.
        /// </summary>
        public static readonly DataType DataTypeInstance;

        /// <summary>
        /// A static constructor for TabBarItem.
        /// </summary>
        static TabBarItem()
        {
            	DataTypeInstance = new DataType(
		"Infragistics.Prototypes.IOS.Model.IOS7", 
		"TabBarItem", 
		DataTypeKind.CompositeType, 
		typeof(TabBarItem), 
		typeof(Infragistics.Prototypes.IOS.Model.TabBarItem), 
		null, 
		(t) => { return new TabBarItem(); }, 
		null, 
		null);
	

	DataTypeInstance.SetMetadataCapacity(2);

	var designMetadata = new ContainerDesignMetadata();
	designMetadata.DisplayInToolbox = false;
	designMetadata.IsMovable = false;
	designMetadata.ControlName = "Item";
	designMetadata.IsSubSelectable = true;
	designMetadata.ResizeDirection = Prototypes.Model.Design.ResizeDirections.None;
	designMetadata.IsSelectable = false;
	designMetadata.IsCollapsable = false;
	designMetadata.CanDropInAnotherParentInElementsAndLayers = false;
	designMetadata.TextProperty = TabItem.HeaderProperty;
	designMetadata.Scrollable = true;
	DataTypeInstance.AddMetadata(designMetadata);

	var serializationMetadata = new SerializationMetadata();
	serializationMetadata.Content = ContentProperty;
	DataTypeInstance.AddMetadata(serializationMetadata);
}

        /// <summary>
        /// Returns the DataType metadata object that corresponds to this class.
        /// </summary>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
