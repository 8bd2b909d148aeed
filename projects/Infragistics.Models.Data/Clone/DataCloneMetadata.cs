using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
namespace Infragistics.Models.Data.Clone
{
    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static class CloneOptionDataType
    {
        public static readonly DataEnumType Instance;

        static CloneOptionDataType()
        {
            Instance = new DataEnumType("Infragistics.Models.Data.Clone", "CloneOption", typeof(CloneOption), (t) => CloneOption.None, true);
            Instance.Values.Capacity = 3;
            Instance.Values.Add(new DataEnumValue("Deep", 1));
            Instance.Values.Add(new DataEnumValue("Shallow", 2));
            Instance.Values.Add(new DataEnumValue("Ignore", 4));
        }
    }

    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class CloneRuleMetadata : DataObject
    {
        private CloneOption _option;
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Models.Data.Clone", "CloneRuleMetadata", DataTypeKind.CompositeType, typeof(CloneRuleMetadata), typeof(DataObject), null, (t) => new CloneRuleMetadata(), new Action<DataType, DataCollection<DataMember>>(LoadTypeMembers), null);


        public static readonly DataProperty OptionProperty = DataProperty.Create(CloneRuleMetadata.DataTypeInstance, "Option", CloneOptionDataType.Instance, 0, DataPropertyFlags.None);
        public CloneRuleMetadata()
            : base()
        {
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(OptionProperty);
        }
        public override DataType GetDataType()
        {
            return CloneRuleMetadata.DataTypeInstance;
        }
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteEnum(OptionProperty, this._option, CloneOptionDataType.Instance.Flags);
            base.WriteValues(writer);
        }
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 6:
                    {
                        if ((object)prop == OptionProperty) return Option;
                        break;
                    }
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 6:
                    {
                        if ((object)prop == OptionProperty) { Option = (CloneOption)value; return; }
                        break;
                    }
            }
            base.SetValue(prop, value);
        }
        public CloneOption Option
        {
            get
            {
                return this._option;
            }
            set
            {
                if (this._option != value)
                {
                    DataObjectImpl.SetValue(this, OptionProperty, value, null, ref this._option);
                }
            }
        }
    }


}
