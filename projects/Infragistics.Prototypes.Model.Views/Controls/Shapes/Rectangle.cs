using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;


namespace Infragistics.Prototypes.Model.Views.Controls.Shapes
{
    /// <summary>
    /// A rectangle shape with a border thickness and rounded corners.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Rectangle : Shape
    {
        public static new readonly DataType DataTypeInstance;
        public static readonly DataProperty ThicknessProperty;
        public static readonly DataProperty CornerRadiusProperty;
        private System.Windows.Thickness _thickness;
        private System.Windows.CornerRadius _cornerRadius;

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(ThicknessProperty);
            collection.Add(CornerRadiusProperty);
        }

        static Rectangle()
        {
            DataTypeInstance = new DataType(
                "Infragistics.Prototypes.Model.Views.Controls.Shapes", "Rectangle",
                DataTypeKind.CompositeType, typeof(Rectangle), typeof(Shape),
                null,
                t => new Rectangle(),
                LoadTypeMembers
                );
            ThicknessProperty = DataProperty.Create(DataTypeInstance, "Thickness", ThicknessDataType.Instance, new System.Windows.Thickness(1), DataPropertyFlags.None);
            CornerRadiusProperty = DataProperty.Create(DataTypeInstance, "CornerRadius", CornerRadiusDataType.Instance, new System.Windows.CornerRadius(), DataPropertyFlags.None);

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

            var designMetadata = new ControlDesignMetadata {
                Width = 100, Height = 100,
                Index = 3,
                Category = ControlCategory.Shapes,
                ControlName = "Rectangle"
            };
            designMetadata.SearchTerms.Capacity = 4;
            designMetadata.SearchTerms.Add("Rectangle");
            designMetadata.SearchTerms.Add("Square");
            designMetadata.SearchTerms.Add("Box");
            designMetadata.SearchTerms.Add("Shape");
            DataObjectImpl.AddMetadata(DataTypeInstance, designMetadata);
        }

        public Rectangle()
        {
            this.Thickness = new System.Windows.Thickness(1);
        }

        public System.Windows.Thickness Thickness
        {
            get { return _thickness; }
            set { if (_thickness != value) DataObjectImpl.SetValue(this, ThicknessProperty, value, null, ref _thickness); }
        }

        public System.Windows.CornerRadius CornerRadius
        {
            get { return _cornerRadius; }
            set { if (_cornerRadius != value) DataObjectImpl.SetValue(this, CornerRadiusProperty, value, null, ref _cornerRadius); }
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(ThicknessProperty, _thickness);
            writer.WriteObject(CornerRadiusProperty, _cornerRadius);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            if (prop == ThicknessProperty) return Thickness;
            if (prop == CornerRadiusProperty) return CornerRadius;
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            if (prop == ThicknessProperty) { Thickness = (System.Windows.Thickness)value; return; }
            if (prop == CornerRadiusProperty) { CornerRadius = (System.Windows.CornerRadius)value; return; }
            base.SetValue(prop, value);
        }
    }
}
