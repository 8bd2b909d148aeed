/*
 * Editable property that lets a property editor read and write a DatePicker's date through an
 * OptionalDateTimeEditor.Data value. GetValue packs the picker's DateTime and Format into a new
 * Data object, SetValue writes back only a present date, and ConvertFrom accepts only a Data
 * instance.
 */
using System;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design.Editors
{
    public class OptionalDateTimeEditableProperty : EditablePropertyBase
    {
        public const string PropertyName = "DatePickerEditableProperty";

        #region EditableProperty members

        public override Type PropertyType
        {
            get
            {
                return typeof(OptionalDateTimeEditor.Data);
            }
        }

        public override string Name
        {
            get
            {
                return PropertyName;
            }
        }

        #endregion

        /// <summary>
        /// Limits this property to DatePicker objects.
        /// </summary>
        public override bool IsDefinedFor(object obj)
        {
            return obj is DatePicker;
        }
        #region EditablePropertyBase
        public override object ConvertFrom(object value, IMetadataService metadataService)
        {
            // Any other input, including null or a raw DateTime, converts to null.
            if (value is OptionalDateTimeEditor.Data)
            {
                return value;
            }
            return null;
        }

        public override object GetValue(object obj)
        {
            var datePicker = obj as DatePicker;
            if (datePicker == null)
            {
                return null;
            }
            return new OptionalDateTimeEditor.Data(datePicker.DateTime, datePicker.Format);
        }

        public override void SetValue(object obj, object value)
        {
            var datePicker = obj as DatePicker;
            // The cast runs before the picker check, so a value of another type throws even when
            // obj is not a DatePicker.
            var data = (OptionalDateTimeEditor.Data) value;
            if (datePicker == null)
            {
                return;
            }
            // An empty date leaves the picker as it is, DisplayCurrentDate included; only the date
            // is applied, and this method does not use the Format in the data.
            if (data.DateTime.HasValue)
            {
                datePicker.DisplayCurrentDate = false;
                datePicker.DateTime = data.DateTime.Value;
            }
        }
        #endregion EditablePropertyBase
    }
}
