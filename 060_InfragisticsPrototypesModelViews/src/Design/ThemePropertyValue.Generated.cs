using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Design
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ThemePropertyValue : DataObject
    {
        #region Constructor
        public ThemePropertyValue()
        {
            this.Initialize();
        }
        #endregion // Constructor

        #region DataType

        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Design", 
            "ThemePropertyValue",
            DataTypeKind.Normal,
            typeof(ThemePropertyValue),
            typeof(DataObject),
            null,
            (t) => new ThemePropertyValue(),
            LoadTypeMembers,
            null);

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;

            collection.Add(PropertyProperty);
            collection.Add(ValueProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteDataObject(PropertyProperty, _property);
            writer.WriteString(ValueProperty, _value);
            base.WriteValues(writer);
        }

        #endregion //DataType

        #region Members

        #region Property

        private DataProperty _property;

        public static readonly DataProperty PropertyProperty = DataProperty.Create(
            DataTypeInstance, "Property", typeof(DataProperty), null);
        
        public DataProperty Property
        {
            get { return  _property; }
            set
            {
                if (_property != value)
                {
                    DataObjectImpl.SetDataObjectValue<DataProperty>(this, PropertyProperty, value, null, ref _property);
                }
            }
        }

        #endregion //Property

        #region Value

        private string _value;

        public static readonly DataProperty ValueProperty = DataProperty.Create(
            DataTypeInstance, "Value", typeof(string), string.Empty);

        public string Value
        {
            get { return  _value; }
            set
            {
                if (_value != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Value");
                    DataObjectImpl.SetValue<string>(this, ValueProperty, value, null, ref _value);
                }
            }
        }

        #endregion //Value

        #endregion //Members

        #region Get/Set Value

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if ((object)prop == ValueProperty)
                        return Value;
                    break;
                case 8:
                    if ((object)prop == PropertyProperty)
                        return Property;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if ((object)prop == ValueProperty)
                    {
                        Value = (string)value;
                        return;
                    }
                    break;
                case 8:
                    if ((object)prop == PropertyProperty)
                    {
                        Property = (DataProperty)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        #endregion Get/Set Value

        #region Initialize
        private void Initialize()
        {
            this.Value = string.Empty;
        }
        #endregion // Initialize

    }
}
