using System;
using System.CodeDom.Compiler;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ContextMenu : Infragistics.Prototypes.Model.Views.Control
    {
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "ContextMenu", Infragistics.Models.Data.DataTypeKind.Object, typeof(Infragistics.Prototypes.Model.Views.Controls.ContextMenu), typeof(Infragistics.Prototypes.Model.Views.Control), null, (t) => new ContextMenu(), LoadTypeMembers, null);
        public static readonly Infragistics.Models.Data.DataProperty ColorProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Color", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, Colors.White, Infragistics.Models.Data.DataPropertyFlags.None);

        private System.Windows.Media.Color _color;

        static ContextMenu()
        {
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            DesignMetadata metadata = new DesignMetadata();
            metadata.Width = 100;
            metadata.Height = 100;
            metadata.ControlName = "Context Menu";
            var searchTerms = metadata.SearchTerms;
            searchTerms.Capacity = 3;
            searchTerms.Add("Menu");
            searchTerms.Add("Right Click Menu");
            searchTerms.Add("Floating Menu");
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        public ContextMenu() : 
                base()
        {
            this.Initialize();
        }

        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(ColorProperty);
        }

        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteObject(ColorProperty, this._color);
            base.WriteValues(writer);
        }

        protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (object.ReferenceEquals(prop, ColorProperty))
                    {
                        return this.Color;
                    }

                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (object.ReferenceEquals(prop, ColorProperty))
                    {
                        this.Color = ((System.Windows.Media.Color)(value));
                        return;
                    }

                    break;
            }

            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            this.Color = Colors.White;
        }

        public System.Windows.Media.Color Color
        {
            get
            {
                return this._color;
            }
            set
            {
                if (this._color != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, ColorProperty, value, null, ref this._color);
                }
            }
        }
    }
}
