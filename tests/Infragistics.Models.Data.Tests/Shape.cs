/*
 * Declares a small model type, Shape, and its ShapeKind enum in the form the data framework reads:
 * static type and property descriptors, a static constructor that attaches root metadata, backing
 * fields, and overrides that route writing and generic get and set through those descriptors.
 * Setters call DataObjectImpl.SetValue only when the value differs, and Children is created on
 * first read and reported to the framework then.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data.Tests
{
	public enum ShapeKind { Box, Circle }

	public static class ShapeKindDataType
	{
		/// <summary>
		/// The registered numbers match the C# members (Box 0, Circle 1), so numeric and named
		/// forms agree.
		/// </summary>
		public static readonly DataEnumType Instance = new DataEnumType("Infragistics.Models.Data.Tests", "ShapeKind", typeof(ShapeKind), t => ShapeKind.Box, false)
		{
			Values = { new DataEnumValue("Box", 0), new DataEnumValue("Circle", 1) }
		};
	}

	/// <summary>
	/// A model type written the way the generated model code of the program writes its types.
	/// </summary>
	public class Shape : DataObject
	{
		/// <summary>
		/// Static initializers run in text order, so this descriptor must stay above the property
		/// descriptors that pass it as their owner, or they would receive null.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Models.Data.Tests", "Shape", DataTypeKind.Object, typeof(Shape), typeof(DataObject), null, t => new Shape(), LoadTypeMembers, null);
		public static readonly DataProperty NameProperty = DataProperty.Create(DataTypeInstance, "Name", typeof(string), string.Empty, DataPropertyFlags.None);
		public static readonly DataProperty SizeProperty = DataProperty.Create(DataTypeInstance, "Size", typeof(int), 0, DataPropertyFlags.None);
		/// <summary>
		/// Kind is typed by the enum's data type instance rather than a CLR type.
		/// </summary>
		public static readonly DataProperty KindProperty = DataProperty.Create(DataTypeInstance, "Kind", ShapeKindDataType.Instance, ShapeKind.Box, DataPropertyFlags.None);
		public static readonly DataProperty ChildrenProperty = DataProperty.Create(DataTypeInstance, "Children", typeof(DataCollection<Shape>), null, DataPropertyFlags.None);

		/// <summary>
		/// The capacity of 1 matches the single AddMetadata call below.
		/// </summary>
		static Shape()
		{
			// The document version of Shape models, as the generated model code declares it.
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			DataObjectImpl.AddMetadata(DataTypeInstance, new RootModelMetadata { Version = "2" });
		}

		/// <summary>
		/// These initial values match the descriptors' defaults: empty name, size 0, kind Box (0).
		/// </summary>
		private string _name = string.Empty;
		private int _size;
		private ShapeKind _kind;
		private DataCollection<Shape> _children;

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Add(NameProperty);
			collection.Add(SizeProperty);
			collection.Add(KindProperty);
			collection.Add(ChildrenProperty);
		}

		public override DataType GetDataType() { return DataTypeInstance; }

		/// <summary>
		/// Fields are written directly, then the base type writes its own values.
		/// </summary>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(NameProperty, _name);
			writer.WriteInt(SizeProperty, _size);
			writer.WriteEnum(KindProperty, _kind, false);
			// Passes the field, so a Children list never read is written as null without being
			// created.
			writer.WriteCollection(ChildrenProperty, _children);
			base.WriteValues(writer);
		}

		/// <summary>
		/// Goes through the properties, so asking for Children here creates the collection.
		/// </summary>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			if (prop == NameProperty) return Name;
			if (prop == SizeProperty) return Size;
			if (prop == KindProperty) return Kind;
			if (prop == ChildrenProperty) return Children;
			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			if (prop == NameProperty) { Name = (string)value; return; }
			if (prop == SizeProperty) { Size = (int)value; return; }
			if (prop == KindProperty) { Kind = (ShapeKind)value; return; }
			// Children has no setter; the call is handed to ThrowCannotSetCollectionProperty
			// instead of assigning.
			if (prop == ChildrenProperty) DataObjectImpl.ThrowCannotSetCollectionProperty("Children");
			base.SetValue(prop, value);
		}

		public string Name
		{
			get { return _name; }
			// Skipping equal values avoids a change notification; the ref lets the helper store
			// the new value.
			set { if (_name != value) DataObjectImpl.SetValue(this, NameProperty, value, null, ref _name); }
		}

		public int Size
		{
			get { return _size; }
			set { if (_size != value) DataObjectImpl.SetValue(this, SizeProperty, value, null, ref _size); }
		}

		public ShapeKind Kind
		{
			get { return _kind; }
			set { if (_kind != value) DataObjectImpl.SetValue(this, KindProperty, value, null, ref _kind); }
		}

		public DataCollection<Shape> Children
		{
			get
			{
				// Created once, on first read, and reported to the framework right after.
				if (_children == null)
				{
					_children = new DataCollection<Shape>(this, ChildrenProperty);
					DataObjectImpl.NotifyCollectionCreated(this, ChildrenProperty, _children);
				}
				return _children;
			}
		}
	}
}
