using System;
using System.Windows.Controls;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.IOS.Design.Adorners.DateSelection;

using DatePicker = Infragistics.Prototypes.IOS.Model.DatePicker;

namespace Infragistics.Prototypes.IOS.Design.Adorners
{
    /// <summary>
    /// A wrapper UserControl that will hold the actual custom design time experience for DatePicker. Used in homogenous adorner setups.
    /// </summary>
    public partial class DatePickerContent : UserControl, IDisposable
    {
        #region Events
        /// <summary>
        /// Represents the callback method to execute whenever a user selects a new date
        /// </summary>
        /// <param name="sender">Datepicker adorner object</param>
        /// <param name="data">DateTime value</param>
        public delegate void SelectedDateChangeHandler(object sender, DateTime data);

        /// <summary>
        /// Represents the event to execute whenever a user selects a new date
        /// </summary>
        public event SelectedDateChangeHandler SelectedDateChanged;
        #endregion // Events

        /// <summary>
        /// Create a new instance of the DatePickerContent class, which instantiate the visual tree from a XAML definition
        /// and wires up the controls to their properties on the custom editor
        /// </summary>
        public DatePickerContent()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Callback method for storing the OnSelectedValueChanged event which is used later to 
        /// reflect the change on the model
        /// </summary>
        /// <param name="selectedDate">Datepicker value</param>
        public void OnSelectedDateChanged(DateTime selectedDate)
        {
            // With no subscriber, a selected date is dropped.
            if (SelectedDateChanged != null)
            {
                SelectedDateChanged(this, selectedDate);
            }
        }

        /// <summary>
        /// Unwires from manually hooked events to perform a clean up
        /// </summary>
        public void Dispose()
        {
            // Only the inner picker's subscription is removed here; subscribers to
            // SelectedDateChanged unhook themselves.
            this.DatePickerInstance.SelectedDateChanged -= this.DatePickerSelectedDateChanged;
        }
        
        /// <summary>
        /// Update the Datepicker editor whether the current document is landscape ( Iphone ) or not
        /// </summary>
        /// <param name="isIphoneLandscape">True if is iphone document and is landscape</param>
        public void UpdateIsLandscapeProperty(bool isIphoneLandscape)
        {
            // Wheels are rebuilt after IsLandscape is set so they use the new layout.
            this.DatePickerInstance.IsLandscape = isIphoneLandscape;
            this.DatePickerInstance.LoadWheels();
        }

        /// <summary>
        /// Sets the DatePicker model to both DatePickerAdorner content 
        /// and DatePickerContent to show the design time values
        /// </summary>
        /// <param name="adornedModel">Model of the adorned date picker</param>
        /// <param name="isIphoneLandscape">True if adorned editor is iphone and its document is landscape</param>
        internal void SetModel(DataObject adornedModel, bool isIphoneLandscape)
        {
            // Throws InvalidCastException unless the model is a DatePicker. The content reloads
            // only when the date, format, landscape flag or DisplayCurrentDate differs. This keeps
            // a date picked in the wheels, then written to the model and echoed back, from
            // rebuilding the wheels.
            var datePicker = (DatePicker)adornedModel;
            var model = datePicker;

            // Update only if some of the dirtiable properties have changed
            if (DateTime.Compare(this.DatePickerInstance.SelectedDate, model.DateTime) != 0 ||
                this.DatePickerInstance.Format != model.Format ||
                this.DatePickerInstance.IsLandscape != isIphoneLandscape ||
                this.DatePickerInstance.DisplayCurrentDate != model.DisplayCurrentDate)
            {
                // Display a different button at arrow keys depending on the width of the editor
                Mask.WheelsWindowWidth = DateSelection.DatePicker.GetWheelsWindowWidth((model.Format));
                // With DisplayCurrentDate on, the wheels show the current time rather than the
                // model's DateTime.
                this.DatePickerInstance.SelectedDate = model.DisplayCurrentDate ? DateTime.Now : model.DateTime;
                this.DatePickerInstance.Format = model.Format;
                this.DatePickerInstance.DisplayCurrentDate = model.DisplayCurrentDate;
                this.DatePickerInstance.IsLandscape = isIphoneLandscape;
                // Wheels are built only after all four values are set, so they reflect the final
                // format and orientation.
                this.DatePickerInstance.LoadWheels();
                // Removing before adding keeps a single subscription across repeated reloads.
                this.DatePickerInstance.SelectedDateChanged -= this.DatePickerSelectedDateChanged;
                this.DatePickerInstance.SelectedDateChanged += this.DatePickerSelectedDateChanged;
            }

        }

        /// <summary>
        /// Handler of the callback method fired when a user selects a new date
        /// </summary>
        /// <param name="sender">Date selection datepicker</param>
        /// <param name="data">Datetime value</param>
        private void DatePickerSelectedDateChanged(object sender, DateTime data)
        {
            this.OnSelectedDateChanged(data);
        }
    }
}
