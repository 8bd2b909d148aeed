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
    /// Displays a modal alert message for user confirmation.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class AlertBox : Control
    {
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "AlertBox", DataTypeKind.Object, typeof(AlertBox), typeof(Control), null, t => new AlertBox(), LoadTypeMembers, null);
        public static readonly DataProperty ColorProperty = DataProperty.Create(DataTypeInstance, "Color", ColorDataType.Instance, Colors.White, DataPropertyFlags.None);

        private Color _color;

        static AlertBox()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var metadata = new DesignMetadata();
            metadata.Width = 100;
            metadata.Height = 100;
            var searchTerms = metadata.SearchTerms;
            searchTerms.Capacity = 3;
            searchTerms.Add("Confirmation Box");
            searchTerms.Add("Dialog");
            searchTerms.Add("Alert Box");
            metadata.ControlName = "Message Box";
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        /// <summary>
        /// Initializes a new instance of <see cref="AlertBox"/>.
        /// </summary>
        public AlertBox()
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
