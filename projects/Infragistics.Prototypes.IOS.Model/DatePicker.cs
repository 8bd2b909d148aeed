using System;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using System.Windows;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Views.Design;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;

namespace Infragistics.Prototypes.IOS.Model
{
    #region DatePicker

    /// <summary>
    /// Represents a DatePicker on iOS.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class DatePicker : Infragistics.Prototypes.Model.Views.Controls.Label, IDisplaysPicker
    {
        public static readonly DataType DataTypeInstance;
        public static readonly DataProperty DisplayCurrentDateProperty;
        public static readonly DataProperty FormatProperty;
        public static readonly DataProperty DateTimeProperty;
        public static readonly DataProperty ShowPickerProperty;

        private bool _displayCurrentDate;
        private DatePickerFormat _format;
        private DateTime _dateTime;
        private bool _showPicker;

        static DatePicker()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "DatePicker", DataTypeKind.Class, typeof(DatePicker), typeof(Infragistics.Prototypes.Model.Views.Controls.Label), null, type => new DatePicker(), LoadTypeMembers, null);
            DisplayCurrentDateProperty = DataProperty.Create(DataTypeInstance, "DisplayCurrentDate", typeof(bool), false, DataPropertyFlags.None);
            FormatProperty = DataProperty.Create(DataTypeInstance, "Format", DatePickerFormatDataType.Instance, DatePickerFormat.DateTime, DataPropertyFlags.None);
            DateTimeProperty = DataProperty.Create(DataTypeInstance, "DateTime", typeof(DateTime), DateTime.MinValue, DataPropertyFlags.None);
            ShowPickerProperty = DataProperty.Create(DataTypeInstance, "ShowPicker", typeof(bool), false, DataPropertyFlags.None);

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata controlMetadata = new ControlDesignMetadata();
            controlMetadata.Width = double.NaN;
            controlMetadata.Height = double.NaN;
            controlMetadata.Index = 4;
            controlMetadata.Category = ControlCategory.Pickers;
            controlMetadata.RemoveWhenUnselected = Infragistics.Prototypes.Model.Views.Controls.Label.RemoveWhenUnselected;
            DataCollection<string> searchTerms = controlMetadata.SearchTerms;
            searchTerms.Capacity = 3;
            searchTerms.Add("Date");
            searchTerms.Add("Time");
            searchTerms.Add("Label");
            controlMetadata.ControlName = SR.DatePicker;
            controlMetadata.HasHorizontalAutoSize = true;
            controlMetadata.HasVerticalAutoSize = true;
            controlMetadata.TextProperty = Infragistics.Prototypes.Model.Views.Controls.Label.TextProperty;
            controlMetadata.ImageResource = "IOSDatePickerImage";
            controlMetadata.LoadDefault = LoadDefault;
            DataObjectImpl.AddMetadata(DataTypeInstance, controlMetadata);

            DataObjectImpl.SetMetadataCapacity(DisplayCurrentDateProperty, 1);
            PropertyDesignMetadata displayCurrentDateMetadata = new PropertyDesignMetadata();
            displayCurrentDateMetadata.Description = SR.DisplayCurrentDate;
            DataObjectImpl.AddMetadata(DisplayCurrentDateProperty, displayCurrentDateMetadata);

            DataObjectImpl.SetMetadataCapacity(DateTimeProperty, 1);
            PropertyDesignMetadata dateTimeMetadata = new PropertyDesignMetadata();
            dateTimeMetadata.Description = SR.DateSlashTime;
            DataObjectImpl.AddMetadata(DateTimeProperty, dateTimeMetadata);

            DataObjectImpl.SetMetadataCapacity(ShowPickerProperty, 1);
            PropertyDesignMetadata showPickerMetadata = new PropertyDesignMetadata();
            showPickerMetadata.Description = SR.ShowPicker;
            DataObjectImpl.AddMetadata(ShowPickerProperty, showPickerMetadata);
        }

        public DatePicker()
        {
            Initialize();
        }

        /// <summary>
        /// Sets default values for the given DataObject.
        /// </summary>
        /// <param name="obj">The object to set default values on.</param>
        protected static void LoadDefault(DataObject obj)
        {
            DatePicker datePicker = (DatePicker)obj;

            DateTime now = DateTime.Now;
            datePicker.DateTime = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);

            if (string.IsNullOrEmpty(datePicker.Text))
                datePicker.FontFamily = ThemeDefaultValues.FontFamily;

            datePicker.ShowPicker = true;
        }

        protected override double GetDefaultFontSize()
        {
            return 16d;
        }

        protected override Infragistics.Prototypes.Model.Views.Controls.FontStyle GetDefaultFontStyle()
        {
            return Infragistics.Prototypes.Model.Views.Controls.FontStyle.MediumBold;
        }

        protected override Color GetDefaultForeground()
        {
            return Color.FromArgb(255, 62, 69, 87);
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 4;
            collection.Add(DisplayCurrentDateProperty);
            collection.Add(FormatProperty);
            collection.Add(DateTimeProperty);
            collection.Add(ShowPickerProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteBool(DisplayCurrentDateProperty, _displayCurrentDate);
            writer.WriteObject(FormatProperty, _format);
            writer.WriteDateTime(DateTimeProperty, _dateTime);
            writer.WriteBool(ShowPickerProperty, _showPicker);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            if (ReferenceEquals(prop, FormatProperty))
                return Format;
            if (ReferenceEquals(prop, DateTimeProperty))
                return DateTime;
            if (ReferenceEquals(prop, ShowPickerProperty))
                return ShowPicker;
            if (ReferenceEquals(prop, DisplayCurrentDateProperty))
                return DisplayCurrentDate;
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            if (ReferenceEquals(prop, FormatProperty))
            {
                Format = (DatePickerFormat)value;
                return;
            }
            if (ReferenceEquals(prop, DateTimeProperty))
            {
                DateTime = (DateTime)value;
                return;
            }
            if (ReferenceEquals(prop, ShowPickerProperty))
            {
                ShowPicker = (bool)value;
                return;
            }
            if (ReferenceEquals(prop, DisplayCurrentDateProperty))
            {
                DisplayCurrentDate = (bool)value;
                return;
            }
            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            Format = DatePickerFormat.DateTime;
        }

        public bool DisplayCurrentDate
        {
            get { return _displayCurrentDate; }
            set
            {
                if (_displayCurrentDate != value)
                    DataObjectImpl.SetValue<bool>(this, DisplayCurrentDateProperty, value, null, ref _displayCurrentDate);
            }
        }

        public DatePickerFormat Format
        {
            get { return _format; }
            set
            {
                if (_format != value)
                    DataObjectImpl.SetValue<DatePickerFormat>(this, FormatProperty, value, null, ref _format);
            }
        }

        public DateTime DateTime
        {
            get { return _dateTime; }
            set
            {
                if (_dateTime != value)
                    DataObjectImpl.SetValue<DateTime>(this, DateTimeProperty, value, null, ref _dateTime);
            }
        }

        public bool ShowPicker
        {
            get { return _showPicker; }
            set
            {
                if (_showPicker != value)
                    DataObjectImpl.SetValue<bool>(this, ShowPickerProperty, value, null, ref _showPicker);
            }
        }
    }

    #endregion
}
