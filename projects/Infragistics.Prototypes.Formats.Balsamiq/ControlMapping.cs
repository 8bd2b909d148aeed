using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	internal class ControlMapping : DataObject
	{
		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Formats.Balsamiq", "ControlMapping", DataTypeKind.Object, typeof(ControlMapping), typeof(DataObject), null, t => new ControlMapping(), LoadTypeMembers, null);
		public static readonly DataProperty SourceNameProperty = DataProperty.Create(DataTypeInstance, "SourceName", typeof(string), string.Empty);
		public static readonly DataProperty TargetNameProperty = DataProperty.Create(DataTypeInstance, "TargetName", typeof(string), string.Empty);
		public static readonly DataProperty PropertyMappingsProperty = DataProperty.Create(DataTypeInstance, "PropertyMappings", typeof(DataCollection<PropertyMapping>));
		public static readonly DataProperty TargetDataObjectProperty = DataProperty.Create(DataTypeInstance, "TargetDataObject", typeof(DataObject));
		public static readonly DataProperty ConverterProperty = DataProperty.Create(DataTypeInstance, "Converter", typeof(string), string.Empty);
		public static readonly DataProperty RunLoadDefaultsProperty = DataProperty.Create(DataTypeInstance, "RunLoadDefaults", typeof(bool), false);
		public static readonly DataProperty BoundAdjustmentPolicyProperty = DataProperty.Create(DataTypeInstance, "BoundAdjustmentPolicy", typeof(string), string.Empty);
		public static readonly DataProperty AutomaticallyAdjustForegroundProperty = DataProperty.Create(DataTypeInstance, "AutomaticallyAdjustForeground", typeof(bool), false);
		public static readonly DataProperty MapOpacityToPropertyProperty = DataProperty.Create(DataTypeInstance, "MapOpacityToProperty", typeof(string), string.Empty);
		private string _sourceName;
		private string _targetName;
		private DataCollection<PropertyMapping> _propertyMappings;
		private DataObject _targetDataObject;
		private string _converter;
		private bool _runLoadDefaults;
		private string _boundAdjustmentPolicy;
		private bool _automaticallyAdjustForeground;
		private string _mapOpacityToProperty;
		public ControlMapping()
		{
			this.Initialize();
		}
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 9;
			collection.Add(ControlMapping.SourceNameProperty);
			collection.Add(ControlMapping.TargetNameProperty);
			collection.Add(ControlMapping.PropertyMappingsProperty);
			collection.Add(ControlMapping.TargetDataObjectProperty);
			collection.Add(ControlMapping.ConverterProperty);
			collection.Add(ControlMapping.RunLoadDefaultsProperty);
			collection.Add(ControlMapping.BoundAdjustmentPolicyProperty);
			collection.Add(ControlMapping.AutomaticallyAdjustForegroundProperty);
			collection.Add(ControlMapping.MapOpacityToPropertyProperty);
		}
		public override DataType GetDataType()
		{
			return ControlMapping.DataTypeInstance;
		}
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(ControlMapping.SourceNameProperty, this._sourceName);
			writer.WriteString(ControlMapping.TargetNameProperty, this._targetName);
			writer.WriteCollection(ControlMapping.PropertyMappingsProperty, this._propertyMappings);
			writer.WriteDataObject(ControlMapping.TargetDataObjectProperty, this._targetDataObject);
			writer.WriteString(ControlMapping.ConverterProperty, this._converter);
			writer.WriteBool(ControlMapping.RunLoadDefaultsProperty, this._runLoadDefaults);
			writer.WriteString(ControlMapping.BoundAdjustmentPolicyProperty, this._boundAdjustmentPolicy);
			writer.WriteBool(ControlMapping.AutomaticallyAdjustForegroundProperty, this._automaticallyAdjustForeground);
			writer.WriteString(ControlMapping.MapOpacityToPropertyProperty, this._mapOpacityToProperty);
			base.WriteValues(writer);
		}
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
			case 9:
				if (prop == ControlMapping.ConverterProperty)
				{
					return this.Converter;
				}
				break;
			case 10:
				if (prop == ControlMapping.SourceNameProperty)
				{
					return this.SourceName;
				}
				if (prop == ControlMapping.TargetNameProperty)
				{
					return this.TargetName;
				}
				break;
			case 15:
				if (prop == ControlMapping.RunLoadDefaultsProperty)
				{
					return this.RunLoadDefaults;
				}
				break;
			case 16:
				if (prop == ControlMapping.PropertyMappingsProperty)
				{
					return this.PropertyMappings;
				}
				if (prop == ControlMapping.TargetDataObjectProperty)
				{
					return this.TargetDataObject;
				}
				break;
			case 20:
				if (prop == ControlMapping.MapOpacityToPropertyProperty)
				{
					return this.MapOpacityToProperty;
				}
				break;
			case 21:
				if (prop == ControlMapping.BoundAdjustmentPolicyProperty)
				{
					return this.BoundAdjustmentPolicy;
				}
				break;
			case 29:
				if (prop == ControlMapping.AutomaticallyAdjustForegroundProperty)
				{
					return this.AutomaticallyAdjustForeground;
				}
				break;
			}
			return base.GetValue(prop, createDefaultInstance);
		}
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
			case 9:
				if (prop == ControlMapping.ConverterProperty)
				{
					this.Converter = (string)value;
					return;
				}
				break;
			case 10:
				if (prop == ControlMapping.SourceNameProperty)
				{
					this.SourceName = (string)value;
					return;
				}
				if (prop == ControlMapping.TargetNameProperty)
				{
					this.TargetName = (string)value;
					return;
				}
				break;
			case 15:
				if (prop == ControlMapping.RunLoadDefaultsProperty)
				{
					this.RunLoadDefaults = (bool)value;
					return;
				}
				break;
			case 16:
				if (prop == ControlMapping.PropertyMappingsProperty)
				{
					DataObjectImpl.ThrowCannotSetCollectionProperty("PropertyMappings");
				}
				if (prop == ControlMapping.TargetDataObjectProperty)
				{
					this.TargetDataObject = (DataObject)value;
					return;
				}
				break;
			case 20:
				if (prop == ControlMapping.MapOpacityToPropertyProperty)
				{
					this.MapOpacityToProperty = (string)value;
					return;
				}
				break;
			case 21:
				if (prop == ControlMapping.BoundAdjustmentPolicyProperty)
				{
					this.BoundAdjustmentPolicy = (string)value;
					return;
				}
				break;
			case 29:
				if (prop == ControlMapping.AutomaticallyAdjustForegroundProperty)
				{
					this.AutomaticallyAdjustForeground = (bool)value;
					return;
				}
				break;
			}
			base.SetValue(prop, value);
		}
		private void Initialize()
		{
			this.SourceName = string.Empty;
			this.TargetName = string.Empty;
			this.Converter = string.Empty;
			this.BoundAdjustmentPolicy = string.Empty;
			this.MapOpacityToProperty = string.Empty;
		}
		public string SourceName
		{
			get
			{
				return this._sourceName;
			}
			set
			{
				if (this._sourceName == value)
				{
					return;
				}
				DataObjectImpl.ValidateStringValue(value, "SourceName");
				DataObjectImpl.SetValue<string>(this, ControlMapping.SourceNameProperty, value, null, ref this._sourceName);
			}
		}
		public string TargetName
		{
			get
			{
				return this._targetName;
			}
			set
			{
				if (this._targetName == value)
				{
					return;
				}
				DataObjectImpl.ValidateStringValue(value, "TargetName");
				DataObjectImpl.SetValue<string>(this, ControlMapping.TargetNameProperty, value, null, ref this._targetName);
			}
		}
		public DataCollection<PropertyMapping> PropertyMappings
		{
			get
			{
				if (this._propertyMappings == null)
				{
					this._propertyMappings = new DataCollection<PropertyMapping>(this, ControlMapping.PropertyMappingsProperty);
					DataObjectImpl.NotifyCollectionCreated(this, ControlMapping.PropertyMappingsProperty, this._propertyMappings);
				}
				return this._propertyMappings;
			}
		}
		public DataObject TargetDataObject
		{
			get
			{
				return this._targetDataObject;
			}
			set
			{
				if (this._targetDataObject == value)
				{
					return;
				}
				DataObjectImpl.SetDataObjectValue<DataObject>(this, ControlMapping.TargetDataObjectProperty, value, null, ref this._targetDataObject);
			}
		}
		public string Converter
		{
			get
			{
				return this._converter;
			}
			set
			{
				if (this._converter == value)
				{
					return;
				}
				DataObjectImpl.ValidateStringValue(value, "Converter");
				DataObjectImpl.SetValue<string>(this, ControlMapping.ConverterProperty, value, null, ref this._converter);
			}
		}
		public bool RunLoadDefaults
		{
			get
			{
				return this._runLoadDefaults;
			}
			set
			{
				if (this._runLoadDefaults == value)
				{
					return;
				}
				DataObjectImpl.SetValue<bool>(this, ControlMapping.RunLoadDefaultsProperty, value, null, ref this._runLoadDefaults);
			}
		}
		public string BoundAdjustmentPolicy
		{
			get
			{
				return this._boundAdjustmentPolicy;
			}
			set
			{
				if (this._boundAdjustmentPolicy == value)
				{
					return;
				}
				DataObjectImpl.ValidateStringValue(value, "BoundAdjustmentPolicy");
				DataObjectImpl.SetValue<string>(this, ControlMapping.BoundAdjustmentPolicyProperty, value, null, ref this._boundAdjustmentPolicy);
			}
		}
		public bool AutomaticallyAdjustForeground
		{
			get
			{
				return this._automaticallyAdjustForeground;
			}
			set
			{
				if (this._automaticallyAdjustForeground == value)
				{
					return;
				}
				DataObjectImpl.SetValue<bool>(this, ControlMapping.AutomaticallyAdjustForegroundProperty, value, null, ref this._automaticallyAdjustForeground);
			}
		}
		public string MapOpacityToProperty
		{
			get
			{
				return this._mapOpacityToProperty;
			}
			set
			{
				if (this._mapOpacityToProperty == value)
				{
					return;
				}
				DataObjectImpl.ValidateStringValue(value, "MapOpacityToProperty");
				DataObjectImpl.SetValue<string>(this, ControlMapping.MapOpacityToPropertyProperty, value, null, ref this._mapOpacityToProperty);
			}
		}
	}
}
