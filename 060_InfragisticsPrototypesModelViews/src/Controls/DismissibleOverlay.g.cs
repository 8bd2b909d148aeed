#pragma warning disable 1591
namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using DataObject = Infragistics.Models.Data.DataObject;
    using System.Windows.Controls;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Primitives;

    /// <summary>
    /// An Overlay that can be dismissed.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class DismissibleOverlay : Infragistics.Prototypes.Model.Views.Controls.Overlay
    {
        #region Static Fields

        /// <summary>
        /// The DataType object representing this DismissibleOverlay class.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance =
            new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "DismissibleOverlay",
            Infragistics.Models.Data.DataTypeKind.Class,
            typeof(Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay),
            typeof(Infragistics.Prototypes.Model.Views.Controls.Overlay)
            ,null
            ,t => { return new Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay(); }
            ,LoadTypeMembers
            ,null);
        /// <summary>
        /// The member definition for the DismissOnEsc property.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataProperty DismissOnEscProperty = Infragistics.Models.Data.DataProperty.Create(DismissibleOverlay.DataTypeInstance, "DismissOnEsc", typeof(System.Boolean), true);

        /// <summary>
        /// The member definition for the DismissOnClick property.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataProperty DismissOnClickProperty = Infragistics.Models.Data.DataProperty.Create(DismissibleOverlay.DataTypeInstance, "DismissOnClick", typeof(System.Boolean), true);

        /// <summary>
        /// The member definition for the Dismiss action.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataAction DismissAction = new DataAction(DataTypeInstance, "Dismiss", null, 
        (t, args) => ((DismissibleOverlay)t).PerformDismiss());
        #endregion //Static Fields

        #region Instance Fields

        /// <summary>
        /// The backing field for the DismissOnEsc property.
        /// </summary>
        private bool _dismissOnEsc;

        /// <summary>
        /// The backing field for the DismissOnClick property.
        /// </summary>
        private bool _dismissOnClick;
        #endregion //Instance Fields

        #region Instance Properties

        /// <summary>
        /// Gets/Sets DismissOnEsc
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public bool DismissOnEsc
        {
            get
            {
                return _dismissOnEsc;
            }
            set
            {
                if (_dismissOnEsc != value)
                {
                    DataObjectImpl.SetValue(this, DismissibleOverlay.DismissOnEscProperty, value, ref _dismissOnEsc);
                }
            }
        }

        /// <summary>
        /// Gets/Sets DismissOnClick
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public bool DismissOnClick
        {
            get
            {
                return _dismissOnClick;
            }
            set
            {
                if (_dismissOnClick != value)
                {
                    DataObjectImpl.SetValue(this, DismissibleOverlay.DismissOnClickProperty, value, ref _dismissOnClick);
                }
            }
        }
        #endregion //Instance Properties

        private void PerformDismiss()
        {
            ViewElement element = this.ParentElement;
            DataProperty property = this.ParentProperty;
            if (element != null && property != null)
            {
                object obj = property.GetValue(element);
                IDataCollection coll = obj as IDataCollection;
                if (coll != null)
                {
                    ((IList)coll).Remove(this);
                }
                else if(obj == this)
                {
                    property.Reset(element);
                }
            }
        }

        /// <summary>
        /// Initializes a new DismissibleOverlay
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public DismissibleOverlay()
        {
            this.Initialize();
        }

        /// <summary>
        /// Dismisses the overlay.
        /// </summary>
        public void Dismiss()
        {
            DataObjectImpl.Invoke(this, DismissibleOverlay.DismissAction, () => this.PerformDismiss());
        }

        /// <summary>
        /// Returns the DataType object reference.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DismissibleOverlay.DataTypeInstance;
        }

        /// <summary>
        /// Populates the DataType object with data member definitions.
        /// </summary>
        /// <param name="type">The DataType being initialized.</param>
        /// <param name="collection">A collection of type-specific members.</param>
        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 3;
            collection.Add(DismissibleOverlay.DismissOnEscProperty);
            collection.Add(DismissibleOverlay.DismissOnClickProperty);
            collection.Add(DismissibleOverlay.DismissAction);
        }

        /// <summary>
        /// Gathers property values and writes them to the provided data writer.
        /// </summary>
        /// <param name="writer">The data writer.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteBool(DismissibleOverlay.DismissOnEscProperty, this._dismissOnEsc);
            writer.WriteBool(DismissibleOverlay.DismissOnClickProperty, this._dismissOnClick);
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
                case 12:
                    if (prop == DismissibleOverlay.DismissOnEscProperty)
                    {
                        return this.DismissOnEsc;
                    }
                    break;
                case 14:
                    if (prop == DismissibleOverlay.DismissOnClickProperty)
                    {
                        return this.DismissOnClick;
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
                case 12:
                    if (prop == DismissibleOverlay.DismissOnEscProperty)
                    {
                        this.DismissOnEsc = ((bool)(value));
                        return;
                    }
                    break;
                case 14:
                    if (prop == DismissibleOverlay.DismissOnClickProperty)
                    {
                        this.DismissOnClick = ((bool)(value));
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
            this.DismissOnEsc = true;
            this.DismissOnClick = true;
        }
    }
}

#pragma warning restore 1591
