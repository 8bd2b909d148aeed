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
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.Primitives;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class DateChooser : Infragistics.Prototypes.Model.Views.Controls.Text
    {
        #region Static Fields

        /// <summary>
        /// The DataType object representing this DateChooser class.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance =
            new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "DateChooser",
            Infragistics.Models.Data.DataTypeKind.Class,
            typeof(Infragistics.Prototypes.Model.Views.Controls.DateChooser),
            typeof(Infragistics.Prototypes.Model.Views.Controls.Text)
            ,null
            ,t => { return new Infragistics.Prototypes.Model.Views.Controls.DateChooser(); }
            ,LoadTypeMembers
            ,null);
        /// <summary>
        /// The member definition for the Background property.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataProperty BackgroundProperty = Infragistics.Models.Data.DataProperty.Create(DateChooser.DataTypeInstance, "Background", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, System.Windows.Media.Colors.White);

        /// <summary>
        /// The member definition for the SelectedDate property.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataProperty SelectedDateProperty = Infragistics.Models.Data.DataProperty.Create(DateChooser.DataTypeInstance, "SelectedDate", typeof(System.DateTime), System.DateTime.Now);
        #endregion //Static Fields

        #region Instance Fields

        /// <summary>
        /// The backing field for the Background property.
        /// </summary>
        private Prototypes.Model.Views.Primitives.Color _background;

        /// <summary>
        /// The backing field for the SelectedDate property.
        /// </summary>
        private System.DateTime _selectedDate;
        #endregion //Instance Fields

        #region Instance Properties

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
                    DataObjectImpl.SetValue(this, DateChooser.BackgroundProperty, value, ref _background);
                }
            }
        }

        /// <summary>
        /// Gets/Sets SelectedDate
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public System.DateTime SelectedDate
        {
            get
            {
                return _selectedDate;
            }
            set
            {
                if (_selectedDate != value)
                {
                    DataObjectImpl.SetValue(this, DateChooser.SelectedDateProperty, value, ref _selectedDate);
                }
            }
        }
        #endregion //Instance Properties

        /// <summary>
        /// Registers the design metadata for the DateChooser class.
        /// </summary>
        static DateChooser()
        {
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DateChooser.DataTypeInstance, 1);
            Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata designMetadata = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
            designMetadata.DisplayInToolbox = false;
            designMetadata.Width = 120d;
            designMetadata.Height = double.NaN;
            designMetadata.Index = 5;
            designMetadata.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.ListsPickers;
            designMetadata.ControlName = "Date Picker";
            Infragistics.Models.Data.DataCollection<string> searchTerms = designMetadata.SearchTerms;
            searchTerms.Capacity = 3;
            searchTerms.Add("Selector");
            searchTerms.Add("Date");
            searchTerms.Add("Calendar");
            designMetadata.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.Horizontal;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(DateChooser.DataTypeInstance, designMetadata);
        }

        /// <summary>
        /// Initializes a new DateChooser
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public DateChooser()
        {
            this.Initialize();
        }

        /// <summary>
        /// Returns the DataType object reference.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DateChooser.DataTypeInstance;
        }

        /// <summary>
        /// Populates the DataType object with data member definitions.
        /// </summary>
        /// <param name="type">The DataType being initialized.</param>
        /// <param name="collection">A collection of type-specific members.</param>
        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(DateChooser.BackgroundProperty);
            collection.Add(DateChooser.SelectedDateProperty);
        }

        /// <summary>
        /// Gathers property values and writes them to the provided data writer.
        /// </summary>
        /// <param name="writer">The data writer.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteObject(DateChooser.BackgroundProperty, this._background);
            writer.WriteDateTime(DateChooser.SelectedDateProperty, this._selectedDate);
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
                case 10:
                    if (prop == DateChooser.BackgroundProperty)
                    {
                        return this.Background;
                    }
                    break;
                case 12:
                    if (prop == DateChooser.SelectedDateProperty)
                    {
                        return this.SelectedDate;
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
                case 10:
                    if (prop == DateChooser.BackgroundProperty)
                    {
                        this.Background = ((System.Windows.Media.Color)(value));
                        return;
                    }
                    break;
                case 12:
                    if (prop == DateChooser.SelectedDateProperty)
                    {
                        this.SelectedDate = ((System.DateTime)(value));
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
            this.Background = System.Windows.Media.Colors.White;
            this.SelectedDate = System.DateTime.Now;
        }
    }
}

#pragma warning restore 1591
