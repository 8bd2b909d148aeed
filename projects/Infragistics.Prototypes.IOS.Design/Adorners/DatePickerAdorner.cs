using System;
using System.Windows;
using System.Windows.Input;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Platforms;


namespace Infragistics.Prototypes.IOS.Design.Adorners
{
    /// <summary>
    /// Class to create an adorner that works as DatePicker editor in the design canvas
    /// </summary>
    public class DatePickerAdorner : PickerAdornerBase
    {
        /// <summary>
        /// Remembers the hooked model so Dispose can unhook ModelPropertyChanged from it.
        /// </summary>
        private readonly DatePickerContent _content;
        private DataObject _model;

        /// <summary>
        /// Creates the adorner that opens the DatePicker editor
        /// </summary>
        /// <param name="services">View designer services</param>
        public DatePickerAdorner(ViewDesignerServices services)
            : base(services)
        {
            _content = new DatePickerContent();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The content is built in the constructor but attached only once the template provides
            // ContentControl.
            this.ContentControl.Content = _content;
        }

        #region Enable/Disable
        /// <summary>
        /// Makes the adorner hittable and clickable
        /// </summary>
        public override void EnableAdorner()
        {
            base.EnableAdorner();
            // Content hit testing follows the enabled state, so the wheels of a disabled adorner
            // cannot be turned.
            _content.IsHitTestVisible = true;
        }

        /// <summary>
        /// Makes the adorner unhittable and invisible 
        /// </summary>
        public override void DisableAdorner()
        {
            base.DisableAdorner();
            _content.IsHitTestVisible = false;
        }
        #endregion // Enable/Disable

        #region Overriden Methods

        /// <summary>
        /// Overriden method from <see cref="BaseControlAdorner"/> Class.
        /// </summary>
        /// <param name="adornedModel">Adorned Model</param>
        /// <param name="adornedVisual">Adorned Visual</param>
        public override void Configure(DataObject adornedModel, FrameworkElement adornedVisual)
        {
            base.Configure(adornedModel, adornedVisual);
            this.SetDatePickerModel(adornedModel);   
        }
        #endregion // Overriden Methods

        /// <summary>
        /// Disposes the adorner
        /// </summary>    
        public void Dispose()
        {
            if (_content != null)
            {
                _content.SelectedDateChanged -= SelectedDateChanged;
            }
            var services = this.Services as ViewDesignerServices;
            // Unhooks the device and model handlers wired in SetDatePickerModel.
            services.View.Device.PropertyChanged -= DatePickerAdornerDevicePropertyChanged;
            if (_model != null)
            {
                _model.PropertyChanged -= this.ModelPropertyChanged;
            }
            base.Dispose();
        }

        /// <summary>
        /// Toggles multi selection in DatePickers when the selected date is changing
        /// </summary>
        public void OnSelectedDateChanging()
        {
            this.UpdateSelection();
        }

        /// <summary>
        /// Toggles multi selection in DatePickers
        /// </summary>
        public void UpdateSelection()
        {
            var model = this.AdornedModel as DatePicker;

            if (model == null)
            {
                return;
            }

            // Ctrl, Shift or Windows each count as multi-select.
            bool isMultiSelect = (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift | ModifierKeys.Windows)) != 0;

            // For an already selected picker, a modifier click deselects it and a plain click
            // leaves the selection unchanged. For an unselected picker, a modifier adds it to the
            // selection and a plain click makes it the only selection.
            if (this.Services.SelectionServices.IsSelected(model))
            {
                // multi-deselect
                if(isMultiSelect)
                {
                    this.Services.SelectionServices.Unselect(model);
                }
                
                return;
            }

            // normal or multi select
            if (isMultiSelect)
            {
                this.Services.SelectionServices.Select(model);
            }
            else
            {
                this.Services.SelectionServices.SelectOnly(model);
            }
        }

        /// <summary>
        /// Sets the DatePicker model to both DatePickerAdorner content 
        /// and DatePickerContent to show the design time values
        /// </summary>
        /// <param name="adornedModel">Model of the adorned date picker</param>
        private void SetDatePickerModel(DataObject adornedModel)
        {
            if (this._content == null)
            {
                return;
            }

            var services = this.Services as ViewDesignerServices;
            // The landscape wheel layout is used only on iPhone in landscape; iPad always gets the
            // portrait layout.
            var isIphoneLandscape = this.IsForIphone() &&
                    services.View.Device.Orientation == DeviceOrientation.Landscape;

            this._content.SetModel(adornedModel, isIphoneLandscape);

            if (this._model != adornedModel)
            {
                if (this._model != null)
                {
                    this._model.PropertyChanged -= this.ModelPropertyChanged;
                }

                // Removing before adding keeps exactly one subscription, since this method runs
                // again on every relevant model change.
                adornedModel.PropertyChanged -= this.ModelPropertyChanged;
                adornedModel.PropertyChanged += this.ModelPropertyChanged;
                this._model = adornedModel;
            }
            
            this._content.SelectedDateChanged -= this.SelectedDateChanged;
            this._content.SelectedDateChanged += this.SelectedDateChanged;

            services.View.Device.PropertyChanged -= this.DatePickerAdornerDevicePropertyChanged;
            services.View.Device.PropertyChanged += this.DatePickerAdornerDevicePropertyChanged;
        }

        /// <summary>
        /// Occurs when a datepicker model property has changed design time to update the content from the editor
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Event Argument</param>
        private void ModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            var model = sender as DatePicker;
            if (model != null)
            {
                // Matches by property name. Only these three properties change what the content
                // shows, together with the landscape flag passed in.
                if (e.Property.Name == DatePicker.DateTimeProperty.Name ||
                    e.Property.Name == DatePicker.FormatProperty.Name ||
                    e.Property.Name == DatePicker.DisplayCurrentDateProperty.Name)
                {
                    this.SetDatePickerModel((DataObject)sender);
                }
            }
        }

        /// <summary>
        /// Occurs when a user selects a new date in the datepicker editor to reflect the change and updates the model
        /// </summary>
        /// <param name="sender">Datepicker object</param>
        /// <param name="data">DateTime value</param>
        private void SelectedDateChanged(object sender, DateTime data)
        {
            var datePicker = this.AdornedModel as DatePicker;
            if (datePicker == null)
            {
                return;
            }
            
            // Picking a date turns DisplayCurrentDate off in the same transaction, so a single
            // undo restores both. While it stays on, the content shows DateTime.Now instead of the
            // picked date.
            if (datePicker.DisplayCurrentDate)
            {
                this.Services.ExecuteInsideTransaction(SR.ChangeDateTimeAndDisplayCurrentDate, () =>
                    {
                        datePicker.DateTime = data;                        
                        datePicker.DisplayCurrentDate = false;
                    });
            }
            else
            {
                this.Services.ExecuteInsideTransaction(SR.ChangeDateTime, () =>
                    {
                        // This assignment comes back through ModelPropertyChanged into SetModel,
                        // which skips the reload when the date already matches.
                        datePicker.DateTime = data;                        
                    });
            }
        }

        /// <summary>
        /// Update the datepicker content to reflect the change of the adorned device orientation
        /// </summary>
        /// <param name="sender">Datepicker adorner</param>
        /// <param name="e">Data property changed arguments</param>
        private void DatePickerAdornerDevicePropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (_content != null)
            {
                var services = this.Services as ViewDesignerServices;
                var deviceOrientation = services.View.Device.Orientation;
                // Landscape only applies on iPhone, matching SetDatePickerModel.
                _content.UpdateIsLandscapeProperty(this.IsForIphone() &&
                    deviceOrientation == DeviceOrientation.Landscape);
            }
        }
    }
}
