#pragma warning disable 1591
namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using System.Windows;
    using DataObject = Infragistics.Models.Data.DataObject;
    using System.Windows.Controls;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Primitives;

    /// <summary>
    /// A menu that has right click selection capabilites.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ContextMenu : Infragistics.Prototypes.Model.Views.Control
    {
        #region Static Fields

        /// <summary>
        /// The DataType object representing this ContextMenu class.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance =
            new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "ContextMenu",
            Infragistics.Models.Data.DataTypeKind.Class,
            typeof(Infragistics.Prototypes.Model.Views.Controls.ContextMenu),
            typeof(Infragistics.Prototypes.Model.Views.Control)
            ,null
            ,t => { return new Infragistics.Prototypes.Model.Views.Controls.ContextMenu(); }
            ,LoadTypeMembers
            ,null);
        /// <summary>
        /// The member definition for the Color property.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataProperty ColorProperty = Infragistics.Models.Data.DataProperty.Create(ContextMenu.DataTypeInstance, "Color", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, System.Windows.Media.Colors.White);
        #endregion //Static Fields

        #region Instance Fields

        /// <summary>
        /// The backing field for the Color property.
        /// </summary>
        private Prototypes.Model.Views.Primitives.Color _color;
        #endregion //Instance Fields

        #region Instance Properties

        /// <summary>
        /// Gets/Sets Color
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public System.Windows.Media.Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                if (_color != value)
                {
                    DataObjectImpl.SetValue(this, ContextMenu.ColorProperty, value, ref _color);
                }
            }
        }
        #endregion //Instance Properties

        /// <summary>
        /// Registers the design metadata for the ContextMenu class.
        /// </summary>
        static ContextMenu()
        {
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(ContextMenu.DataTypeInstance, 1);
            Infragistics.Prototypes.Model.Design.DesignMetadata designMetadata = new Infragistics.Prototypes.Model.Design.DesignMetadata();
            designMetadata.Width = 100d;
            designMetadata.Height = 100d;
            designMetadata.ControlName = "Context Menu";
            Infragistics.Models.Data.DataCollection<string> searchTerms = designMetadata.SearchTerms;
            searchTerms.Capacity = 3;
            searchTerms.Add("Menu");
            searchTerms.Add("Right Click Menu");
            searchTerms.Add("Floating Menu");
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(ContextMenu.DataTypeInstance, designMetadata);
        }

        /// <summary>
        /// Initializes a new ContextMenu
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public ContextMenu()
        {
            this.Initialize();
        }

        /// <summary>
        /// Returns the DataType object reference.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return ContextMenu.DataTypeInstance;
        }

        /// <summary>
        /// Populates the DataType object with data member definitions.
        /// </summary>
        /// <param name="type">The DataType being initialized.</param>
        /// <param name="collection">A collection of type-specific members.</param>
        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(ContextMenu.ColorProperty);
        }

        /// <summary>
        /// Gathers property values and writes them to the provided data writer.
        /// </summary>
        /// <param name="writer">The data writer.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteObject(ContextMenu.ColorProperty, this._color);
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
                case 5:
                    if (prop == ContextMenu.ColorProperty)
                    {
                        return this.Color;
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
                case 5:
                    if (prop == ContextMenu.ColorProperty)
                    {
                        this.Color = ((System.Windows.Media.Color)(value));
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        /// <summary>
        /// Initializes a new Base Object.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        private void Initialize()
        {
            this.Color = System.Windows.Media.Colors.White;
        }
    }
}

#pragma warning restore 1591
