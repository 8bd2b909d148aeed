using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    #region Class BreadCrumb
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class BreadCrumb : Control
    {
        #region Constructors
        public BreadCrumb()
        {
            Initialize();
        }

        static BreadCrumb()
        {
            ColorProperty = 
                DataProperty.Create(
                    DataTypeInstance, // type
                    "Color", // name
                    ColorDataType.Instance, // type
                    Colors.White, // defaultValue
                    DataPropertyFlags.None); // flags

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

            DesignMetadata designMetadata = new DesignMetadata();
            designMetadata.Width = 100;
            designMetadata.Height = 100;
            designMetadata.SearchTerms.Capacity = 2;
            designMetadata.SearchTerms.Add("Navigation");
            designMetadata.SearchTerms.Add("Links");
            DataObjectImpl.AddMetadata(DataTypeInstance, designMetadata);
        }

        #endregion //Constructors
        
        #region Class
        [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
        public static readonly DataType DataTypeInstance = 
            new DataType("Infragistics.Prototypes.Model.Views.Controls", // nameSpace
                         "BreadCrumb", // name
                         DataTypeKind.Instance, // kind
                         typeof(BreadCrumb), // clrType
                         typeof(Control), // baseType
                         null, // implementedTypes
                         (t) => new BreadCrumb(), // createInstance
                         LoadTypeMembers); // loadMembers
        #endregion //Class
        #region Members

        #region Color Property
        [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
        public static readonly DataProperty ColorProperty = null;
        
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(ColorProperty);
        }
        
        private Primitives.Color _color;
        [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
        public Primitives.Color Color
        {
            get { return _color; }
            set
            {
                if (_color != value)
                    DataObjectImpl.SetValue(this, ColorProperty, value, null, ref _color);
            }
        }
        #endregion
        #endregion
        
        #region Overrides
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(ColorProperty, _color);
            
            base.WriteValues(writer);
        }
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (prop == ColorProperty) return this.Color;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (prop == ColorProperty)
                    {
                        this.Color = (Primitives.Color)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        #endregion // Overrides

        private void Initialize()
        {
            this.Color = Colors.White;
        }
    }
    #endregion //Class BreadCrumb
}
#pragma warning restore 162, 219
