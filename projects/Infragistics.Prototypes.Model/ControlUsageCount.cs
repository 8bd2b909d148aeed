using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class ControlUsageCount : DataObject
	{
		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model", "ControlUsageCount", DataTypeKind.Object, typeof(ControlUsageCount), typeof(DataObject), null, t => new ControlUsageCount(), LoadTypeMembers, null);

		public static readonly DataProperty ControlFullTypeNameProperty = DataProperty.Create(DataTypeInstance, "ControlFullTypeName", typeof(System.String), string.Empty, DataPropertyFlags.None);

		public static readonly DataProperty UsageCountProperty = DataProperty.Create(DataTypeInstance, "UsageCount", typeof(System.Int32), 0, DataPropertyFlags.None);

		private string _controlFullTypeName;

		private int _usageCount;

		#region Constructor

		public ControlUsageCount()
		{
			Initialize();
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 2;
			collection.Add(ControlFullTypeNameProperty);
			collection.Add(UsageCountProperty);
		}

		#endregion Constructor

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(ControlFullTypeNameProperty, _controlFullTypeName);
			writer.WriteInt(UsageCountProperty, _usageCount);
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 10:
					if (prop == UsageCountProperty)
						{ return this.UsageCount; }
					break;
				case 19:
					if (prop == ControlFullTypeNameProperty)
						{ return this.ControlFullTypeName; }
					break;
			}
			return base.GetValue(
				prop,
				createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 10:
					if (prop == UsageCountProperty)
					{
						this.UsageCount = (int)value; return;
					}
					break;
				case 19:
					if (prop == ControlFullTypeNameProperty)
					{
						this.ControlFullTypeName = (string)value; return;
					}
					break;
			}
			base.SetValue(prop, value);
		}

		private void Initialize()
		{
			this.ControlFullTypeName = string.Empty;
		}

		public string ControlFullTypeName
		{
			get { return _controlFullTypeName; }
			set
			{
				if (_controlFullTypeName != value)
				{
					DataObjectImpl.ValidateStringValue(value, "ControlFullTypeName");
					DataObjectImpl.SetValue(this, ControlFullTypeNameProperty, value, null, ref _controlFullTypeName);
				}
			}
		}

		public int UsageCount
		{
			get { return _usageCount; }
			set
			{
				if (_usageCount != value)
				{
					DataObjectImpl.SetValue(this, UsageCountProperty, value, null, ref _usageCount);
				}
			}
		}
	}
}
