using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls.Shapes
{
    /// <summary>Base class for shapes with a border color and a fill background.</summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public abstract class Shape : Control
    {
        /// <summary>Returns the singleton instance of the <see cref="DataType"/> for Shape.</summary>
        public static readonly DataType DataTypeInstance;

        /// <summary>Returns the singleton instance of the <see cref="DataProperty"/> for Color</summary>
        public static readonly DataProperty ColorProperty;

        /// <summary>Returns the singleton instance of the <see cref="DataProperty"/> for Background</summary>
        public static readonly DataProperty BackgroundProperty;

        private Color _color;
        private Color _background;

        /// <summary>Gets the default background for a <see cref="Shape"/>.</summary>
        protected virtual Color GetDefaultBackground() { return Colors.White; }

        static Shape()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls.Shapes", "Shape", DataTypeKind.Class, typeof(Shape), typeof(Control), null, DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);
            ColorProperty = DataProperty.Create(DataTypeInstance, "Color", ColorDataType.Instance, Color.FromArgb(255, 102, 102, 102), DataPropertyFlags.None);
            BackgroundProperty = DataProperty.Create<Shape, Color>(DataTypeInstance, "Background", ColorDataType.Instance, obj => GetDefaultBackgroundFor(obj), DataPropertyFlags.None);
            DataObjectImpl.SetMetadataCapacity(ColorProperty, 1);
            var md0 = new PropertyDesignMetadata();
            md0.Description = SR.BorderColor;
            DataObjectImpl.AddMetadata(ColorProperty, md0);
        }

        /// <summary>Initializes a new instance of the <see cref="Shape"/> class with the default values</summary>
        public Shape() { this.Initialize(); }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(ColorProperty);
            collection.Add(BackgroundProperty);
        }

        /// <summary>Returns the <see cref="DataType"/> for this object.</summary>
        public override DataType GetDataType() { return DataTypeInstance; }

        /// <summary>Writes property value to the serialization engine.</summary>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(ColorProperty, _color);
            writer.WriteObject(BackgroundProperty, _background);
            base.WriteValues(writer);
        }

        /// <summary>Gets the value of the specified property.</summary>
        /// <param name="prop">The property whose value will be retrieved.</param>
        /// <param name="createDefaultInstance">True if the value should be created if not yet set.</param>
        /// <returns>The value.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (prop == ColorProperty) return this.Color;
                    break;
                case 10:
                    if (prop == BackgroundProperty) return this.Background;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>Sets the value of the specified property.</summary>
        /// <param name="prop">The property whose value will be set.</param>
        /// <param name="value">The value to set.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (prop == ColorProperty) { this.Color = (Color)value; return; }
                    break;
                case 10:
                    if (prop == BackgroundProperty) { this.Background = (Color)value; return; }
                    break;
            }

            base.SetValue(prop, value);
        }

        private static Color GetDefaultBackgroundFor(Shape obj)
        {
            return obj.GetDefaultBackground();
        }

        private void Initialize()
        {
            this.Color = Color.FromArgb(255, 102, 102, 102);
            this.Background = this.GetDefaultBackground();
        }

        /// <summary>Gets or sets the shape's border color</summary>
        public Color Color
        {
            get { return _color; }
            set
            {
                if (_color != value)
                    DataObjectImpl.SetValue(this, ColorProperty, value, null, ref _color);
            }
        }

        /// <summary>Gets or sets the Shape's Background or fill color</summary>
        public Color Background
        {
            get { return _background; }
            set
            {
                if (_background != value)
                    DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref _background);
            }
        }
    }
}
