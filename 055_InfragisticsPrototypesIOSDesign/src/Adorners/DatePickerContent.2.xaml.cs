/*
 * Hosts the wheel DatePicker inside the design adorner and passes its changes outward. SetModel
 * copies a DatePicker model's date, format and show-current-date flag, plus the landscape state,
 * onto DatePickerInstance. It also sizes Mask from GetWheelsWindowWidth and rebuilds the wheels,
 * but only when one of those values differs. The picker's SelectedDateChanged is raised again as
 * this control's own SelectedDateChanged, and Dispose detaches that subscription.
 */
using System;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.IOS.Design.Adorners.DateSelection;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design.Adorners
{
    public partial class DatePickerContent : UserControl, IDisposable
    {
        public DatePickerContent()
        {
            InitializeComponent();
        }

        public void Dispose()
        {
            DatePickerInstance.SelectedDateChanged -= DatePickerSelectedDateChanged;
        }

        public void UpdateIsLandscapeProperty(bool isIphoneLandscape)
        {
            // The wheels are rebuilt after IsLandscape is set, which also changes the picker's
            // height.
            DatePickerInstance.IsLandscape = isIphoneLandscape;
            DatePickerInstance.LoadWheels();
        }
        internal void SetModel(DataObject adornedModel, bool isIphoneLandscape)
        {
            // This cast throws InvalidCastException unless adornedModel is the model DatePicker.
            var datePicker = (Infragistics.Prototypes.IOS.Model.DatePicker)adornedModel;
            if (DateTime.Compare(DatePickerInstance.SelectedDate, datePicker.DateTime) != 0 ||
                DatePickerInstance.Format != datePicker.Format ||
                DatePickerInstance.IsLandscape != isIphoneLandscape ||
                DatePickerInstance.DisplayCurrentDate != datePicker.DisplayCurrentDate)
            {
                Mask.WheelsWindowWidth = DateSelection.DatePicker.GetWheelsWindowWidth(datePicker.Format);

                // With DisplayCurrentDate on, the current time replaces the model's stored date.
                DatePickerInstance.SelectedDate = datePicker.DisplayCurrentDate ? DateTime.Now : datePicker.DateTime;
                DatePickerInstance.Format = datePicker.Format;
                DatePickerInstance.DisplayCurrentDate = datePicker.DisplayCurrentDate;
                DatePickerInstance.IsLandscape = isIphoneLandscape;
                DatePickerInstance.LoadWheels();
                // Removing the handler before adding it keeps exactly one subscription, however
                // many times SetModel reconfigures.
                DatePickerInstance.SelectedDateChanged -= DatePickerSelectedDateChanged;
                DatePickerInstance.SelectedDateChanged += DatePickerSelectedDateChanged;
            }
        }
        private void DatePickerSelectedDateChanged(object sender, DateTime data)
        {
            OnSelectedDateChanged(data);
        }

        #region Events
        public delegate void SelectedDateChangeHandler(object sender, DateTime data);
        public event SelectedDateChangeHandler SelectedDateChanged;
        public void OnSelectedDateChanged(DateTime selectedDate)
        {
            if (SelectedDateChanged != null)
                SelectedDateChanged(this, selectedDate);
        }
        #endregion
    }
}
