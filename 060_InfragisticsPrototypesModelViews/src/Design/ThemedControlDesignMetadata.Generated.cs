using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Design
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ThemedControlDesignMetadata : ControlDesignMetadata
    {
        #region DataType

        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Design", 
            "ThemedControlDesignMetadata",
            DataTypeKind.Normal,
            typeof(ThemedControlDesignMetadata),
            typeof(ControlDesignMetadata),
            null,
            (t) => new ThemedControlDesignMetadata(),
            LoadTypeMembers,
            null);

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;

            collection.Add(PropertyValuesProperty);
            collection.Add(DefaultBlueProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteCollection(PropertyValuesProperty, this.PropertyValues);
            writer.WriteBool(DefaultBlueProperty, _defaultBlue);
            base.WriteValues(writer);
        }

        #endregion //DataType

        #region Members

        #region PropertyValues

        private DataCollection<ThemePropertyValue> _propertyValues;

        public static readonly DataProperty PropertyValuesProperty = DataProperty.Create(
            DataTypeInstance, "PropertyValues", typeof(DataCollection<ThemePropertyValue>), null);
        
        public DataCollection<ThemePropertyValue> PropertyValues
        {
            get
            {
                if (_propertyValues == null)
                    _propertyValues = new DataCollection<ThemePropertyValue>(this, PropertyValuesProperty);

                return _propertyValues; 
            }
        }

        #endregion //PropertyValues

        #region DefaultBlue

        private bool _defaultBlue = false;

        public static readonly DataProperty DefaultBlueProperty = DataProperty.Create(
            DataTypeInstance, "DefaultBlue", typeof(bool), false);

        public bool DefaultBlue
        {
            get { return  _defaultBlue; }
            set
            {
                if (_defaultBlue != value)
                {
                    DataObjectImpl.SetValue<bool>(this, DefaultBlueProperty, value, null, ref _defaultBlue);
                }
            }
        }

        #endregion //DefaultBlue

        #endregion //Members

        #region Get/Set Value

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 11:
                    if ((object)prop == DefaultBlueProperty)
                        return DefaultBlue;
                    break;
                case 14:
                    if ((object)prop == PropertyValuesProperty)
                        return PropertyValues;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 11:
                    if ((object)prop == DefaultBlueProperty)
                    {
                        DefaultBlue = (bool)value;
                        return;
                    }
                    break;
                case 14:
                    if ((object)prop == PropertyValuesProperty)
                        DataObjectImpl.ThrowCannotSetCollectionProperty("PropertyValues");
                    break;
            }
            base.SetValue(prop, value);
        }

        #endregion Get/Set Value
    }
}
