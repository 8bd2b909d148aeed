using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using System.CodeDom.Compiler;
namespace Infragistics.Prototypes.Model.Views
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class PackStylePrefix : DataObject
    {
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "PackStylePrefix", DataTypeKind.Entity, typeof (PackStylePrefix), typeof (DataObject), null, (t) => new PackStylePrefix(), LoadTypeMembers, null);
        private string _namespace;
        public static readonly DataProperty NamespaceProperty = DataProperty.Create(DataTypeInstance, "Namespace", typeof (string), string.Empty, DataPropertyFlags.None);
        private string _stylePrefix;
        public static readonly DataProperty StylePrefixProperty = DataProperty.Create(DataTypeInstance, "StylePrefix", typeof (string), string.Empty, DataPropertyFlags.None);
        public PackStylePrefix()
        {
            Initialize();
        }
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(NamespaceProperty);
            collection.Add(StylePrefixProperty);
        }
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(NamespaceProperty, _namespace);
            writer.WriteString(StylePrefixProperty, _stylePrefix);
            base.WriteValues(writer);
        }
        protected override Object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 9:
                    if (prop == NamespaceProperty)
                    {
                        return this.Namespace;
                    }
                    break;
                case 11:
                    if (prop == StylePrefixProperty)
                    {
                        return this.StylePrefix;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        protected override void SetValue(DataProperty prop, Object value)
        {
            switch (prop.Name.Length)
            {
                case 9:
                    if (prop == NamespaceProperty)
                    {
                        this.Namespace = (string) value;
                        return;
                    }
                    break;
                case 11:
                    if (prop == StylePrefixProperty)
                    {
                        this.StylePrefix = (string) value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }
        private void Initialize()
        {
            this.Namespace = string.Empty;
            this.StylePrefix = string.Empty;
        }
        public string Namespace
        {
            get
            {
                return _namespace;
            }
            set
            {
                if (_namespace != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Namespace");
                    DataObjectImpl.SetValue(this, NamespaceProperty, value, null, ref _namespace);
                }
            }
        }
        public string StylePrefix
        {
            get
            {
                return _stylePrefix;
            }
            set
            {
                if (_stylePrefix != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "StylePrefix");
                    DataObjectImpl.SetValue(this, StylePrefixProperty, value, null, ref _stylePrefix);
                }
            }
        }
    }
}
