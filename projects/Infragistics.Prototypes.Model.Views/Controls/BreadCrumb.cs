using System;
using System.CodeDom.Compiler;
using System.Windows.Media;

using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>
    /// Represents a breadcrumb control with clickable links that reference previous content in the prototype.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class BreadCrumb : Control
    {
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "BreadCrumb", DataTypeKind.Object, typeof(BreadCrumb), typeof(Control), null, t => new BreadCrumb(), LoadTypeMembers, null);
        public static readonly DataProperty ColorProperty = DataProperty.Create(DataTypeInstance, "Color", ColorDataType.Instance, Colors.White, DataPropertyFlags.None);

        private Color _color;

        static BreadCrumb()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var metadata = new DesignMetadata();
            metadata.Width = 100;
            metadata.Height = 100;
            var searchTerms = metadata.SearchTerms;
            searchTerms.Capacity = 2;
            searchTerms.Add("Navigation");
            searchTerms.Add("Links");
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        /// <summary>
        /// Initializes a new instance of <see cref="BreadCrumb"/>.
        /// </summary>
        public BreadCrumb()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the color of the control.
        /// </summary>
        public Color Color
        {
            get { return _color; }
            set
            {
                if (_color != value)
                    DataObjectImpl.SetValue<Color>(this, ColorProperty, value, null, ref _color);
            }
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(ColorProperty);
        }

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
            var nameLength = prop.Name.Length;
            if (nameLength == 5 && prop == ColorProperty)
                return this.Color;

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            var nameLength = prop.Name.Length;
            if (nameLength == 5 && prop == ColorProperty)
            {
                this.Color = (Color)value;
                return;
            }

            base.SetValue(prop, value);
        }

        /// <summary>
        /// Initializes class state and properties.
        /// </summary>
        private void Initialize()
        {
            this.Color = Colors.White;
        }
    }
}
