#pragma warning disable 1591
namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System.Windows;
    using DataObject = Infragistics.Models.Data.DataObject;
    using System.Windows.Controls;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Data;


    /// <summary>
    /// An item that holds a control.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public abstract class ControlItemBase : ItemBase, IContentItem, IItem, ISharedPart
    {
        #region Static Fields

        /// <summary>
        /// The DataType object representing this ControlItemBase class.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance =
            new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "ControlItemBase",
            Infragistics.Models.Data.DataTypeKind.Class,
            typeof(Infragistics.Prototypes.Model.Views.Controls.ControlItemBase),
            typeof(Infragistics.Prototypes.Model.Views.Controls.ItemBase)
            ,null
            ,Infragistics.Models.Data.DataObjectImpl.ThrowCreateInstanceNotSupported
            ,LoadTypeMembers
            ,null);
        /// <summary>
        /// The member definition for the Content property.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataProperty ContentProperty = Infragistics.Models.Data.DataProperty.Create(ControlItemBase.DataTypeInstance, "Content", typeof(Infragistics.Prototypes.Model.Views.Control));
        #endregion //Static Fields
        #region Instance Fields

        /// <summary>
        /// The backing field for the Content property.
        /// </summary>
        private Control _content;
        #endregion //Instance Fields

        #region Instance Properties

        /// <summary>
        /// Gets/Sets Content
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public Infragistics.Prototypes.Model.Views.Control Content
        {
            get
            {
                return _content;
            }
            set
            {
                if (_content != value)
                {
                    DataObjectImpl.SetDataObjectValue(this, ControlItemBase.ContentProperty, value, ref _content);
                }
            }
        }
        #endregion //Instance Properties

        Control IContentItem.Content
        {
            get
            {
                return this.GetContent();
            }
        }

        /// <summary>
        /// Registers the serialization metadata for the ControlItemBase class.
        /// </summary>
        static ControlItemBase()
        {
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(ControlItemBase.DataTypeInstance, 1);
            Infragistics.Models.Data.Serialization.SerializationMetadata serializationMetadata = new Infragistics.Models.Data.Serialization.SerializationMetadata();
            serializationMetadata.Content = ControlItemBase.ContentProperty;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(ControlItemBase.DataTypeInstance, serializationMetadata);
        }

        /// <summary>
        /// Initializes a new ControlItemBase
        /// </summary>
        public ControlItemBase()
        {
        }

        /// <summary>
        /// Returns the DataType object reference.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return ControlItemBase.DataTypeInstance;
        }

        /// <summary>
        /// Populates the DataType object with data member definitions.
        /// </summary>
        /// <param name="type">The DataType being initialized.</param>
        /// <param name="collection">A collection of type-specific members.</param>
        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(ControlItemBase.ContentProperty);
        }

        /// <summary>
        /// Gathers property values and writes them to the provided data writer.
        /// </summary>
        /// <param name="writer">The data writer.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteDataObject(ControlItemBase.ContentProperty, this._content);
            base.WriteValues(writer);
        }

        /// <summary>
        /// Returns the value for the specified DataProperty
        /// </summary>
        /// <param name="prop">The DataProperty being accessed.</param>
        /// <param name="createDefaultInstance">A value indicating whether a default value should be created instead of returning null.</param>
        /// <returns>The property value.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 7:
                    if (prop == ControlItemBase.ContentProperty)
                    {
                        return this.Content;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Sets the value for the specified DataProperty.
        /// </summary>
        /// <param name="prop">The DataProperty being set.</param>
        /// <param name="value">The value being set.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 7:
                    if (prop == ControlItemBase.ContentProperty)
                    {
                        this.Content = ((Infragistics.Prototypes.Model.Views.Control)(value));
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        Control ISharedPart.Control
        {
            get
            {
                return this;
            }
        }

        SharedControl ISharedPart.SharedControl
        {
            get
            {
                Infragistics.Prototypes.Model.Views.ISharedPart part = GetContentSharedPart();
                if (part == null)
                {
                    return null;
                }

                return part.SharedControl;
            }
        }

        Template ISharedPart.Template
        {
            get
            {
                Infragistics.Prototypes.Model.Views.ISharedPart part = GetContentSharedPart();
                if (part == null)
                {
                    return null;
                }

                return part.Template;
            }
        }

        Control ISharedPart.Instance
        {
            get
            {
                Prototypes.Model.Views.ISharedPart part = GetContentSharedPart();
                if (part == null)
                {
                    return null;
                }

                return part.Instance;
            }
        }

        protected override Control UnwrapChild()
        {
            Prototypes.Model.Views.SharedPart part = this.Content as Infragistics.Prototypes.Model.Views.SharedPart;
            if (part != null)
            {
                return (Control)part.Instance;
            }

            return this.Content;
        }

        protected virtual Control GetContent()
        {
            return this.UnwrapChild();
        }

        private Infragistics.Prototypes.Model.Views.ISharedPart  GetContentSharedPart()
        {
            return this.Content as Infragistics.Prototypes.Model.Views.ISharedPart;
        }
    }
}

#pragma warning restore 1591
