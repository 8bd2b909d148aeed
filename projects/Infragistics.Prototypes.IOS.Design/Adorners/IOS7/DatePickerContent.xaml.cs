/*
 * Hosts the date picker defined in XAML (DatePickerInstance) inside an adorner. SetModel copies
 * the settings of a DatePicker model into it, and the picker's date changes are raised again
 * through this control's SelectedDateChanged. The inner handler is attached only in SetModel and
 * detached in Dispose.
 */
using System;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Model = Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design.Adorners.IOS7
{
    public partial class DatePickerContent : IDisposable
    {
        public DatePickerContent()
        {
            InitializeComponent();
        }

        public delegate void SelectedDateChangeHandler(object sender, System.DateTime data);
        public event SelectedDateChangeHandler SelectedDateChanged;

        /// <summary>
        /// Raises SelectedDateChanged with the given date; when nothing is subscribed it does
        /// nothing.
        /// </summary>
        public void OnSelectedDateChanged(System.DateTime selectedDate)
        {
            if (SelectedDateChanged != null)
                SelectedDateChanged(this, selectedDate);
        }

        public void Dispose()
        {
            DatePickerInstance.SelectedDateChanged -= DatePickerSelectedDateChanged;
        }

        /// <summary>
        /// The wheel layout depends on orientation, so LoadWheels runs after IsLandscape is set in
        /// order to rebuild them.
        /// </summary>
        public void UpdateIsLandscapeProperty(bool isIphoneLandscape)
        {
            DatePickerInstance.IsLandscape = isIphoneLandscape;
            DatePickerInstance.LoadWheels();
        }

        internal void SetModel(DataObject adornedModel, bool isIphoneLandscape)
        {
            // Direct cast: a model that is not a Model.DatePicker throws InvalidCastException.
            var dataPicker = (Model.DatePicker)adornedModel;

            // The picker is refreshed and its wheels reloaded only when the date, format,
            // orientation or display-current-date flag differs from the model, so a repeated call
            // with the same values does no work.
            if (DateTime.Compare(DatePickerInstance.SelectedDate, dataPicker.DateTime) != 0 ||
                DatePickerInstance.Format != dataPicker.Format ||
                DatePickerInstance.IsLandscape != isIphoneLandscape ||
                DatePickerInstance.DisplayCurrentDate != dataPicker.DisplayCurrentDate)
            {
                // When DisplayCurrentDate is set, the stored model date is ignored and the picker
                // shows the current local time.
                DatePickerInstance.SelectedDate = dataPicker.DisplayCurrentDate ? DateTime.Now : dataPicker.DateTime;
                DatePickerInstance.Format = dataPicker.Format;
                DatePickerInstance.DisplayCurrentDate = dataPicker.DisplayCurrentDate;

                DatePickerInstance.IsLandscape = isIphoneLandscape;
                DatePickerInstance.LoadWheels();

                // remove and add event handler, so that when setting the context will not have some handlers assigned multiple times...
                DatePickerInstance.SelectedDateChanged -= DatePickerSelectedDateChanged;
                DatePickerInstance.SelectedDateChanged += DatePickerSelectedDateChanged;
            }
        }

        /// <summary>
        /// Passes the inner picker's change on to this control's own event.
        /// </summary>
        private void DatePickerSelectedDateChanged(object sender, System.DateTime data)
        {
            OnSelectedDateChanged(data);
        }
    }
}
