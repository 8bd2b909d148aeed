#pragma warning disable 1591
namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using DataObject = Infragistics.Models.Data.DataObject;
    using System.Windows.Controls;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Models.Injection;
    using Models.Injection;
    using Infragistics.Prototypes.Model.Views.Primitives;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ComboBox : Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.Model.Views.Controls.Item, Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs>
    {
        #region Static Fields

        /// <summary>
        /// The DataType object representing this ComboBox class.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance =
            new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "ComboBox",
            Infragistics.Models.Data.DataTypeKind.Class,
            typeof(Infragistics.Prototypes.Model.Views.Controls.ComboBox),
            typeof(Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.Model.Views.Controls.Item, Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs>)
            ,null
            ,t => { return new Infragistics.Prototypes.Model.Views.Controls.ComboBox(); }
            ,LoadTypeMembers
            ,null);
        /// <summary>
        /// The member definition for the IsOpen property.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataProperty IsOpenProperty = Infragistics.Models.Data.DataProperty.Create(ComboBox.DataTypeInstance, "IsOpen", typeof(System.Boolean), false);

        /// <summary>
        /// The member definition for the Hint property.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataProperty HintProperty = Infragistics.Models.Data.DataProperty.Create(ComboBox.DataTypeInstance, "Hint", typeof(System.String), string.Empty);

        /// <summary>
        /// The member definition for the Background property.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataProperty BackgroundProperty = Infragistics.Models.Data.DataProperty.Create(ComboBox.DataTypeInstance, "Background", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, System.Windows.Media.Colors.White);

        /// <summary>
        /// The member definition for the BorderColor property.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataProperty BorderColorProperty = Infragistics.Models.Data.DataProperty.Create(ComboBox.DataTypeInstance, "BorderColor", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, System.Windows.Media.Color.FromArgb(255, 185, 185, 185));
        #endregion //Static Fields

        #region Instance Fields

        /// <summary>
        /// The backing field for the IsOpen property.
        /// </summary>
        private bool _isOpen;

        /// <summary>
        /// The backing field for the Hint property.
        /// </summary>
        private string _hint;

        /// <summary>
        /// The backing field for the Background property.
        /// </summary>
        private Prototypes.Model.Views.Primitives.Color _background;

        /// <summary>
        /// The backing field for the BorderColor property.
        /// </summary>
        private Prototypes.Model.Views.Primitives.Color _borderColor;
        #endregion //Instance Fields

        #region Instance Properties

        /// <summary>
        /// Gets/Sets IsOpen
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public bool IsOpen
        {
            get
            {
                return _isOpen;
            }
            set
            {
                if (_isOpen != value)
                {
                    DataObjectImpl.SetValue(this, ComboBox.IsOpenProperty, value, ref _isOpen);
                }
            }
        }

        /// <summary>
        /// Gets/Sets Hint
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public string Hint
        {
            get
            {
                return _hint;
            }
            set
            {
                if (_hint != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Hint");
                    DataObjectImpl.SetValue(this, ComboBox.HintProperty, value, ref _hint);
                }
            }
        }

        /// <summary>
        /// Gets/Sets Background
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public System.Windows.Media.Color Background
        {
            get
            {
                return _background;
            }
            set
            {
                if (_background != value)
                {
                    DataObjectImpl.SetValue(this, ComboBox.BackgroundProperty, value, ref _background);
                }
            }
        }

        /// <summary>
        /// Gets/Sets BorderColor
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public System.Windows.Media.Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                if (_borderColor != value)
                {
                    DataObjectImpl.SetValue(this, ComboBox.BorderColorProperty, value, ref _borderColor);
                }
            }
        }
        #endregion //Instance Properties

        /// <summary>
        /// Indicates whether children should be clipped.
        /// </summary>
        protected override bool DoIClipChildren()
        {
            return !this.IsOpen;
        }

        /// <summary>
        /// Registers the design metadata for the ComboBox class.
        /// </summary>
        static ComboBox()
        {
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(ComboBox.DataTypeInstance, 1);
            Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata designMetadata = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
            designMetadata.Width = 150d;
            designMetadata.Height = 28d;
            designMetadata.Index = 12;
            designMetadata.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.ListsPickers;
            Infragistics.Models.Data.DataCollection<string> searchTerms = designMetadata.SearchTerms;
            searchTerms.Capacity = 3;
            searchTerms.Add("Selector");
            searchTerms.Add("Picker");
            searchTerms.Add("Combobox");
            designMetadata.ControlName = "Drop Down";
            designMetadata.LoadDefault = LoadDefault;
            designMetadata.SupportsResponsive = true;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(ComboBox.DataTypeInstance, designMetadata);

            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(ComboBox.IsOpenProperty, 1);
            Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata isOpenMetadata = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            isOpenMetadata.Description = SR.Showing;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(ComboBox.IsOpenProperty, isOpenMetadata);
        }

        /// <summary>
        /// Initializes a new ComboBox
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public ComboBox()
        {
            this.Initialize();
        }

        /// <summary>
        /// Returns the DataType object reference.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return ComboBox.DataTypeInstance;
        }

        /// <summary>
        /// Populates the DataType object with data member definitions.
        /// </summary>
        /// <param name="type">The DataType being initialized.</param>
        /// <param name="collection">A collection of type-specific members.</param>
        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 4;
            collection.Add(ComboBox.IsOpenProperty);
            collection.Add(ComboBox.HintProperty);
            collection.Add(ComboBox.BackgroundProperty);
            collection.Add(ComboBox.BorderColorProperty);
        }

        /// <summary>
        /// Gathers property values and writes them to the provided data writer.
        /// </summary>
        /// <param name="writer">The data writer.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteBool(ComboBox.IsOpenProperty, this._isOpen);
            writer.WriteString(ComboBox.HintProperty, this._hint);
            writer.WriteObject(ComboBox.BackgroundProperty, this._background);
            writer.WriteObject(ComboBox.BorderColorProperty, this._borderColor);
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
                case 4:
                    if (prop == ComboBox.HintProperty)
                    {
                        return this.Hint;
                    }
                    break;
                case 6:
                    if (prop == ComboBox.IsOpenProperty)
                    {
                        return this.IsOpen;
                    }
                    break;
                case 10:
                    if (prop == ComboBox.BackgroundProperty)
                    {
                        return this.Background;
                    }
                    break;
                case 11:
                    if (prop == ComboBox.BorderColorProperty)
                    {
                        return this.BorderColor;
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
                case 4:
                    if (prop == ComboBox.HintProperty)
                    {
                        this.Hint = ((string)(value));
                        return;
                    }
                    break;
                case 6:
                    if (prop == ComboBox.IsOpenProperty)
                    {
                        this.IsOpen = ((bool)(value));
                        return;
                    }
                    break;
                case 10:
                    if (prop == ComboBox.BackgroundProperty)
                    {
                        this.Background = ((System.Windows.Media.Color)(value));
                        return;
                    }
                    break;
                case 11:
                    if (prop == ComboBox.BorderColorProperty)
                    {
                        this.BorderColor = ((System.Windows.Media.Color)(value));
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
            this.Hint = string.Empty;
            this.Background = System.Windows.Media.Colors.White;
            this.BorderColor = System.Windows.Media.Color.FromArgb(255, 185, 185, 185);
        }

        /// <summary>
        /// Returns an instance of the ItemEventArgs class.
        /// </summary>
        /// <param name="item">The underlying Item.</param>
        protected override Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs CreateItemEventArgs(Infragistics.Prototypes.Model.Views.Controls.Item item)
        {
            return new Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs(item);
        }

        private static void LoadDefault(Infragistics.Models.Data.DataObject obj)
        {
           Infragistics.Prototypes.Model.Views.Controls.ComboBox self = (Infragistics.Prototypes.Model.Views.Controls.ComboBox)obj;
           Item item1 = new Item() { Text = "Item 1" };
           Item item2 = new Item() { Text = "Item 2" };
           self.Items.Add(item1);
           self.Items.Add(item2);
        }
    }
}

#pragma warning restore 1591
