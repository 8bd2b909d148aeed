using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.IOS.Model
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class SegmentedToggleItem : ButtonBarItem
	{
		/// <summary>
		/// The data type of the SegmentedToggleItem.
		/// </summary>
		public static readonly DataType DataTypeInstance;

		public static readonly DataProperty IconProperty;
		private Icon _icon;

		static SegmentedToggleItem()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "SegmentedToggleItem", DataTypeKind.CompositeType, typeof(SegmentedToggleItem), typeof(ButtonBarItem), null, type => new SegmentedToggleItem(), LoadTypeMembers, null);
			IconProperty = DataProperty.Create(DataTypeInstance, "Icon", typeof(Icon), null, DataPropertyFlags.None);

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			var metadata = new DesignMetadata();
			metadata.DisplayInToolbox = false;
			metadata.ResizeDirection = ResizeDirections.None;
			metadata.IsMovable = false;
			metadata.IsSelectable = false;
			metadata.IsCollapsable = false;
			metadata.TextProperty = ButtonBarItem.TextProperty;
			metadata.IsSubSelectable = true;
			metadata.CanDropInAnotherParentInElementsAndLayers = false;
			DataObjectImpl.AddMetadata(DataTypeInstance, metadata);

			DataObjectImpl.SetMetadataCapacity(IconProperty, 1);
			var iconMetadata = new DesignMetadata();
			iconMetadata.InVisualTree = false;
			DataObjectImpl.AddMetadata(IconProperty, iconMetadata);
		}

		/// <summary>
		/// Gets the segmented toggle that owns this item.
		/// </summary>
		public SegmentedToggle SegmentedToggle
		{
			get { return base.ParentControl as SegmentedToggle; }
		}

		/// <summary>
		/// Defines an icon that is displayed on the item of the segmented control.
		/// </summary>
		public Icon Icon
		{
			get { return _icon; }
			set
			{
				if (_icon != value)
					DataObjectImpl.SetDataObjectValue(this, IconProperty, value, null, ref _icon);
			}
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 1;
			collection.Add(IconProperty);
		}

		/// <summary>
		/// Gets the data type of this instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteDataObject(IconProperty, _icon);
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			if (prop == IconProperty)
				return this.Icon;

			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			if (prop == IconProperty)
			{
				this.Icon = (Icon)value;
				return;
			}

			base.SetValue(prop, value);
		}
	}
}
