using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class DataEnumValue : DataObject
	{
		private String _name;
		private Int32 _value;

		public DataEnumValue()
		{
			Initialize();
		}

		private void Initialize()
		{
			Name = String.Empty;
		}

		#region Properties

		public String Name
		{
			get { return _name; }
			set
			{
				if (_name != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Name");
					DataObjectImpl.SetValue<String>(this, NameProperty, value, null, ref _name);
				}
			}
		}

		public Int32 Value
		{
			get { return _value; }
			set
			{
				if (_value != value)
				{
					DataObjectImpl.SetValue<Int32>(this, ValueProperty, value, null, ref _value);
				}
			}
		}

		#endregion // Properties

		#region DataType instance

		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Models.Data", "DataEnumValue", DataTypeKind.CompositeType, typeof(DataEnumValue), typeof(DataObject), null, t => new DataEnumValue(), LoadTypeMembers, null);

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 2;

			collection.Add(NameProperty);
			collection.Add(ValueProperty);
		}

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		#endregion // DataType instance

		#region DataProperty instances

		public static readonly DataProperty NameProperty = DataProperty.Create(
			DataTypeInstance, "Name",
			typeof(String), String.Empty, 
			DataPropertyFlags.None);

		public static readonly DataProperty ValueProperty = DataProperty.Create(
			DataTypeInstance, "Value",
			typeof(Int32), 0, 
			DataPropertyFlags.None);

		#endregion // DataProperty instances

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(NameProperty, _name);
			writer.WriteInt(ValueProperty, _value);
			base.WriteValues(writer);
		}

		protected override Object GetValue(DataProperty prop, Boolean createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 4: if (prop == NameProperty) return Name; break;
				case 5: if (prop == ValueProperty) return Value; break;
			}
			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, Object value)
		{
			switch (prop.Name.Length)
			{
				case 4: if (prop == NameProperty) { Name = (String) value; return; } break;
				case 5: if (prop == ValueProperty) { Value = (Int32) value; return; } break;
			}
			base.SetValue(prop, value);
		}
	}
}
