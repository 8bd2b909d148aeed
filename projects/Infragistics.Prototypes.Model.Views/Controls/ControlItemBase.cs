using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public abstract class ControlItemBase : Infragistics.Prototypes.Model.Views.Controls.ItemBase, Infragistics.Prototypes.Model.Views.IContentItem, Infragistics.Prototypes.Model.Views.IItem, Infragistics.Prototypes.Model.Views.ISharedPart
    {
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "ControlItemBase", Infragistics.Models.Data.DataTypeKind.Object, typeof(Infragistics.Prototypes.Model.Views.Controls.ControlItemBase), typeof(Infragistics.Prototypes.Model.Views.Controls.ItemBase), null, Infragistics.Models.Data.DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);
        public static readonly Infragistics.Models.Data.DataProperty ContentProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Content", typeof(Infragistics.Prototypes.Model.Views.Control), null, Infragistics.Models.Data.DataPropertyFlags.None);

        private Infragistics.Prototypes.Model.Views.Control _content;

        Infragistics.Prototypes.Model.Views.Control Infragistics.Prototypes.Model.Views.IContentItem.Content
        {
            get
            {
                return this.GetContent();
            }
        }

        bool Infragistics.Prototypes.Model.Views.ISharedPart.IsTemplateEnabled
        {
            get
            {
                return !object.ReferenceEquals(this.GetContentSharedPart(), null);
            }
        }

        Infragistics.Prototypes.Model.Views.Control Infragistics.Prototypes.Model.Views.ISharedPart.Control
        {
            get
            {
                return this;
            }
        }

        Infragistics.Prototypes.Model.Views.SharedControl Infragistics.Prototypes.Model.Views.ISharedPart.SharedControl
        {
            get
            {
                Infragistics.Prototypes.Model.Views.ISharedPart sharedPart = this.GetContentSharedPart();
                if (object.ReferenceEquals(sharedPart, null))
                {
                    return null;
                }

                return sharedPart.SharedControl;
            }
        }

        Infragistics.Prototypes.Model.Views.Template Infragistics.Prototypes.Model.Views.ISharedPart.Template
        {
            get
            {
                Infragistics.Prototypes.Model.Views.ISharedPart sharedPart = this.GetContentSharedPart();
                if (object.ReferenceEquals(sharedPart, null))
                {
                    return null;
                }

                return sharedPart.Template;
            }
        }

        Infragistics.Prototypes.Model.Views.Control Infragistics.Prototypes.Model.Views.ISharedPart.Instance
        {
            get
            {
                Infragistics.Prototypes.Model.Views.ISharedPart sharedPart = this.GetContentSharedPart();
                if (object.ReferenceEquals(sharedPart, null))
                {
                    return null;
                }

                return sharedPart.Instance;
            }
        }

        protected override Infragistics.Prototypes.Model.Views.Control UnwrapChild()
        {
            Infragistics.Prototypes.Model.Views.SharedPart sharedPart = this.Content as Infragistics.Prototypes.Model.Views.SharedPart;
            if (!object.ReferenceEquals(sharedPart, null))
            {
                return ((Infragistics.Prototypes.Model.Views.Control)(sharedPart.Instance));
            }

            return this.Content;
        }

        protected virtual Infragistics.Prototypes.Model.Views.Control GetContent()
        {
            return this.UnwrapChild();
        }

        private Infragistics.Prototypes.Model.Views.ISharedPart GetContentSharedPart()
        {
            return this.Content as Infragistics.Prototypes.Model.Views.ISharedPart;
        }

        static ControlItemBase()
        {
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            Infragistics.Models.Data.Serialization.SerializationMetadata metadata = new Infragistics.Models.Data.Serialization.SerializationMetadata();
            metadata.Content = ContentProperty;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        public ControlItemBase() : 
                base()
        {
        }

        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(ContentProperty);
        }

        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteDataObject(ContentProperty, this._content);
            base.WriteValues(writer);
        }

        protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 7:
                    if (object.ReferenceEquals(prop, ContentProperty))
                    {
                        return this.Content;
                    }

                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 7:
                    if (object.ReferenceEquals(prop, ContentProperty))
                    {
                        this.Content = ((Infragistics.Prototypes.Model.Views.Control)(value));
                        return;
                    }

                    break;
            }

            base.SetValue(prop, value);
        }

        public Infragistics.Prototypes.Model.Views.Control Content
        {
            get
            {
                return this._content;
            }
            set
            {
                if (!object.ReferenceEquals(this._content, value))
                {
                    Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue(this, ContentProperty, value, null, ref this._content);
                }
            }
        }
    }
}
