using System.CodeDom.Compiler;
using System.ComponentModel;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

using Infragistics.Models.Action;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Expressions.Language;
using Infragistics.Models.Injection;
using Infragistics.Models.Injection.Serialization;
using M = Infragistics.Models;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Models.Primitives;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.SegmentationGeneratorFormat;
using Infragistics.Prototypes.Model.Serialization;
using Infragistics.Models.Collections;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Action.Collections;
using Infragistics.Prototypes.Model.Views.Actions;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Models.Data.Collections;
using Infragistics.Prototypes.Model.Views.Storyboards;
using Infragistics.Prototypes.Model.Views.Transformations;

namespace Infragistics.Prototypes.IOS.Model
{
    /// <summary>
    /// Container for list items.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ContainerListItem : Item, IEditableContainer
    {
        #region Fields
        private Container _content;
        #endregion Fields

        #region Public Data Type Declaration
        /// <summary>
        /// Represents the type object for the <see cref="ContainerListItem" /> class.
        /// </summary>
        public static readonly DataType DataTypeInstance =
            new DataType("Infragistics.Prototypes.IOS.Model", "ContainerListItem", DataTypeKind.Custom, typeof(ContainerListItem), typeof(Item), t => new ContainerListItem(), LoadTypeMembers);
        #endregion

        #region Member Declaration
        /// <summary>
        /// Defines the <see cref="Content" /> <see cref="DataProperty" />.
        /// </summary>
        public static readonly DataProperty ContentProperty =
            DataProperty.Create(DataTypeInstance, "Content", typeof(Container), CreateContentPropertyDefaultValue(), DataPropertyFlags.None);
        #endregion

        #region Constructors/Initializers
        static ContainerListItem()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var metadata = new ContainerDesignMetadata();
            metadata.Width = 320;
            metadata.Height = 350;
            metadata.ResizeDirection = ResizeDirections.All;
            metadata.DisplayInToolbox = false;
            metadata.CanDragInElementsAndLayers = false;
            metadata.IsSelectable = false;
            metadata.IsCollapsable = false;
            metadata.CanBeRenamed = false;
            metadata.Scrollable = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        /// <summary>
        /// Initializes a new <see cref="ContainerListItem" />.
        /// </summary>
        public ContainerListItem()
        {
            this.Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(ContentProperty);
        }
        #endregion

        #region Type
        /// <summary>
        /// Returns the <see cref="DataType" /> instance for this object.
        /// </summary>
        /// <returns>The type of object.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        #endregion

        #region Value Management

        /// <summary>
        /// Override of <see cref="Model.Design.DesignObject.WriteValues"/>
        /// </summary>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteDataObject(ContentProperty, _content);
            base.WriteValues(writer);
        }

        /// <summary>
        /// Override of the <see cref="DataObject.GetValue"/> method.
        /// </summary>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 7:
                    if (prop == ContentProperty)
                        return Content;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Override of the <see cref="DataObject.SetValue(DataProperty, object)"/> method.
        /// </summary>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 7:
                    if (prop == ContentProperty)
                    {
                        Content = (Container)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        #endregion

        #region Properties
        #region Content
        /// <summary>
        /// Defines the Content to render, including Items that can be added to.
        /// </summary>
        public Container Content
        {
            get
            {
                return _content;
            }
            set
            {
                if (_content != value)
                {
                    DataObjectImpl.SetDataObjectValue<Container>(this, ContentProperty, value, null, ref _content);
                }
            }
        }
        #endregion
        #endregion
        #region CreatePropertyDefaultValue
        /// <summary>
        /// Creates a value for the <see cref="Content"/> property.
        /// </summary>
        /// <returns>A new value for the <see cref="Content"/> property.</returns>
        private static Container CreateContentPropertyDefaultValue()
        {
            return new Container() { ClipToContainer = true };
        }
        #endregion
        #region Initialize
        private void Initialize()
        {
            var instance = new Container();
            instance.ClipToContainer = true;
            this.Content = instance;
        }
        #endregion

        #region Explicit interface implementation
        /// <summary>
        /// See <see cref="IEditableContainer.Owner"/>
        /// </summary>
        Control IEditableContainer.Owner
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Gets the content control.
        /// </summary>
        IContainer IEditableContainer.EditableContent
        {
            get
            {
                return this.Content;
            }
        }
        #endregion //Explicit interface implementation

        #region Helpers
        #region ContainerList
        /// <summary>
        /// Gets the parent container list.
        /// </summary>
        public ContainerList ContainerList { get { return this.ParentElement as ContainerList; } }
        #endregion //ContainerList
        #endregion //Helpers
    }
}
