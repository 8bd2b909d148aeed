using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;


namespace Infragistics.Prototypes.Model.Views {
	[System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public abstract class Panel : Control, IContainer {

		public static readonly DataType DataTypeInstance;
		public static readonly DataProperty ChildrenProperty;
		public static readonly DataProperty BoundsExtensionProperty;
		public static readonly DataProperty LayoutExtensionProperty;

		private DataCollection<Control> _children;

		static Panel()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "Panel", DataTypeKind.Class, typeof(Panel), typeof(Control), (Type[])null, new Func<DataType, object>(DataObjectImpl.ThrowCreateInstanceNotSupported), new Action<DataType, DataCollection<DataMember>>(LoadTypeMembers), (DataSerializer)null);
			ChildrenProperty = DataProperty.Create(DataTypeInstance, "Children", typeof(DataCollection<Control>), null, DataPropertyFlags.None);
			BoundsExtensionProperty = DataProperty.Create(DataTypeInstance, "Bounds", BoundsDataType.Instance, Bounds.CreateAutoSize(0, 0, 0, 0), DataPropertyFlags.Extension);
			LayoutExtensionProperty = DataProperty.Create(DataTypeInstance, "Layout", LayoutDataType.Instance, Layout.None, DataPropertyFlags.Extension);

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			SerializationMetadata serialization = new SerializationMetadata();
			serialization.Content = ChildrenProperty;
			DataObjectImpl.AddMetadata(DataTypeInstance, serialization);

			DataObjectImpl.SetMetadataCapacity(BoundsExtensionProperty, 1);
			PropertyDesignMetadata boundsDesign = new PropertyDesignMetadata();
			boundsDesign.SetDescription = new Func<DataProperty, object, string>(GetAutoSizePropertyDescription);
			DataObjectImpl.AddMetadata(BoundsExtensionProperty, boundsDesign);
		}

		public Panel()
		{
		}

		public DataCollection<Control> Children
		{
			get
			{
				if (_children == null)
				{
					_children = new DataCollection<Control>(this, ChildrenProperty);
				}
				return _children;
			}
		}

		public static Bounds GetBounds(DataObject obj)
		{
			return (Bounds)BoundsExtensionProperty.GetValue(obj);
		}

		public static void SetBounds(DataObject obj, Bounds value)
		{
			BoundsExtensionProperty.SetValue(obj, value);
		}

		public static Layout GetLayout(DataObject obj)
		{
			return (Layout)LayoutExtensionProperty.GetValue(obj);
		}

		public static void SetLayout(DataObject obj, Layout value)
		{
			LayoutExtensionProperty.SetValue(obj, value);
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 3;
			collection.Add(ChildrenProperty);
			collection.Add(BoundsExtensionProperty);
			collection.Add(LayoutExtensionProperty);
		}

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteCollection(ChildrenProperty, this.Children);
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			if (prop == ChildrenProperty)
			{
				return this.Children;
			}
			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			if (prop == ChildrenProperty)
			{
				DataObjectImpl.ThrowCannotSetCollectionProperty("Children");
			}
			base.SetValue(prop, value);
		}

		#region IContainer members
		Control IContainer.Owner { get { return this; } }
		IDataCollection IContainer.Children { get { return this.Children; } }
		Control IContainer.Control { get { return this; } }
		public int Count { get { return this.Children.Count; } }
		public virtual double OffsetX { get { return 0; } }
		public virtual double OffsetY { get { return 0; } }
		Boolean IContainer.ClipsChildren { get { return true; } }
		Control IContainer.ControlAt(int index) { return this.Children[index]; }
		void IContainer.Insert(int index, Control control) {
			IItem i = control as IItem;
			if (i != null)
			{
				Bounds c = BoundsHelper.GetBounds(control);
				Control u = i.UnwrapChild();
				Bounds unwrapped = BoundsHelper.GetBounds(u);
				BoundsHelper.SetBounds(u, unwrapped.Move(c.Top, c.Left));
				this.Children.Insert(index, u);
				return;
			}
			this.Children.Insert(index, control);
		}
		Int32 IContainer.IndexOf(Control control) { return this.Children.IndexOf(control); }
		void IContainer.RemoveAt(Int32 index) { this.Children.RemoveAt(index); }
		public void Add(Control child) { this.Children.Add(child); }
		public Boolean Remove(Control control) { return this.Children.TryRemove(control); }
		public Boolean Contains(Control child) { return this.Children.Contains(child); }

		#endregion IContainer members

		#region Private Region




		private static String GetAutoSizePropertyDescription(DataProperty property, Object newValue)
		{
			if (property == BoundsExtensionProperty)
			{
				Bounds b = (Bounds)newValue;
				if (b == null) return null;

				if (b.AutoHeight && b.AutoWidth) return SR.EnableAutoSize;
				else if (b.AutoHeight && !b.AutoWidth) return SR.AutoSizeHeightFixWidth;
				else if (!b.AutoHeight && b.AutoWidth) return SR.AutoSizeWidthFixHeight;
				else return SR.DisableAutoSize;
			}
			return null;
		}
		#endregion Private Region
	}

}
