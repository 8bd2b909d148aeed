/*
 * Lets the user edit a date picker's date directly on the design canvas. The adorner hosts a
 * DatePickerContent, gives it the adorned model and an iPhone-landscape flag, and writes each date
 * the user picks back to the model inside an undoable transaction. Configure calls
 * SetDatePickerModel, which wires three handlers: the model's PropertyChanged, the content's
 * SelectedDateChanged and the device's PropertyChanged. A model change to the date, format or
 * current-date flag reloads the content, while a device change only refreshes the landscape flag,
 * and Dispose removes all three handlers. The provider below creates pooled instances of the
 * adorner.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Platforms;
using Model=Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design.Adorners.IOS7
{
    public class DatePickerAdorner : PickerAdornerBase
    {
        /// <summary>
        /// Created once in the constructor, and every later Configure call reloads this same
        /// instance.
        /// </summary>
        private readonly DatePickerContent _content;
        /// <summary>
        /// The model currently hooked to ModelPropertyChanged, kept so the handler can be moved
        /// when the adorned model changes and removed in Dispose.
        /// </summary>
        private DataObject _model;

        public DatePickerAdorner(ViewDesignerServices services)
            : base(services)
        {            
            _content = new DatePickerContent();
            // Attached right away, which relies on the base constructor having already run
            // InitializeComponent.
            ContentControl.Content = _content;
        }

        public override void EnableAdorner()
        {
            base.EnableAdorner();

            // Content hit testing follows the enabled state, so the wheels of a disabled picker
            // cannot be turned.
            _content.IsHitTestVisible = true;
        }

        public override void DisableAdorner()
        {
            base.DisableAdorner();

            _content.IsHitTestVisible = false;
        }

        public override void Configure(DataObject adornedModel, FrameworkElement adornedVisual)
        {
            base.Configure(adornedModel, adornedVisual);

            SetDatePickerModel(adornedModel);
        }

        public void Dispose()
        {
            if (_content != null)
            {
                _content.SelectedDateChanged -= SelectedDateChanged;
            }

            // A direct cast, so services of another type throw here rather than yielding null.
            var services = (ViewDesignerServices)Services;
            services.View.Device.PropertyChanged -= DatePickerAdornerDevicePropertyChanged;

            if (_model != null)
            {
                _model.PropertyChanged -= ModelPropertyChanged;
            }

            base.Dispose();
        }

        public void OnSelectedDateChanging()
        {
            UpdateSelection();
        }

        public void UpdateSelection()
        {
            var datePicker = AdornedModel as Model.DatePicker;
            if (datePicker == null)
                return;

            // Ctrl, Shift or Windows each count as a multi-select modifier.
            var modifierPressed = (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift | ModifierKeys.Windows)) != 0;
            // For a selected picker, a modifier click removes it and a plain click leaves the
            // selection as it is. For an unselected picker, a modifier click adds it and a plain
            // click makes it the only selection.
            if (Services.SelectionServices.IsSelected(datePicker))
            {
                if (modifierPressed)
                {
                    Services.SelectionServices.Unselect(datePicker);
                }
            }
            else
            {
                if (modifierPressed)
                {
                    Services.SelectionServices.Select(datePicker);
                }
                else
                {
                    Services.SelectionServices.SelectOnly(datePicker);
                }
            }
        }

        private void SetDatePickerModel(DataObject adornedModel)
        {
            if (_content == null)
            {
                return;
            }

            var services = (ViewDesignerServices)Services;
            // The landscape layout applies only to iPhones in landscape, and every other device
            // gets the portrait layout.
            var isLandscape = IsForIphone() && services.View.Device.Orientation == DeviceOrientation.Landscape;
            _content.SetModel(adornedModel, isLandscape);

            // The subscription moves only when the adorned model changes. ModelPropertyChanged
            // calls back in with the same model, so it adds nothing then.
            if (_model != adornedModel)
            {
                if (_model != null)
                {
                    _model.PropertyChanged -= ModelPropertyChanged;
                }

                // Removing before adding keeps exactly one subscription, even if this model was
                // already hooked.
                adornedModel.PropertyChanged -= ModelPropertyChanged;
                adornedModel.PropertyChanged += ModelPropertyChanged;
                _model = adornedModel;
            }

            // The same remove-then-add pattern keeps the content and device handlers at one
            // subscription across repeated calls.
            _content.SelectedDateChanged -= SelectedDateChanged;
            _content.SelectedDateChanged += SelectedDateChanged;

            services.View.Device.PropertyChanged -= DatePickerAdornerDevicePropertyChanged;
            services.View.Device.PropertyChanged += DatePickerAdornerDevicePropertyChanged;
        }

        private void ModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            var dataObject = sender as Model.DatePicker;
            if (dataObject == null)
            {
                return;
            }

            // Only these three properties, matched by name, change what the content shows.
            if (e.Property.Name == Model.DatePicker.DateTimeProperty.Name ||
                e.Property.Name == Model.DatePicker.FormatProperty.Name ||
                e.Property.Name == Model.DatePicker.DisplayCurrentDateProperty.Name)
            {
                SetDatePickerModel(sender as DataObject);
            }
        }

        private void SelectedDateChanged(object sender, DateTime data)
        {
            var datePicker = AdornedModel as Model.DatePicker;
            if (datePicker == null)
                return;
          
            // Picking a date while DisplayCurrentDate is on also turns it off in the same
            // transaction, so a single undo restores both values.
            if (datePicker.DisplayCurrentDate)
            {
                Services.ExecuteInsideTransaction(SR.ChangeDateTimeAndDisplayCurrentDate, () =>
                {
                    datePicker.DateTime = data;
                    datePicker.DisplayCurrentDate = false;
                });
            }
            else
            {
                Services.ExecuteInsideTransaction(SR.ChangeDateTime, () => datePicker.DateTime = data);
            }
        }

        private void DatePickerAdornerDevicePropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (_content != null)
            {
                var services = (ViewDesignerServices)Services;
                var orientation = services.View.Device.Orientation;
                // Uses the same iPhone-only landscape rule as SetDatePickerModel.
                _content.UpdateIsLandscapeProperty(IsForIphone() && orientation == DeviceOrientation.Landscape);
            }
        }
    }

    /// <summary>
    /// A memberless marker type that the provider's UsesItemPolicy attribute refers to.
    /// </summary>
    public class DatePickerAdornerPolicy : MultipleExplicitPolicy { }

    [UsesItemPolicy(typeof(DatePickerAdornerPolicy))]
    public class DatePickerAdornerProvider : ReusableAdornerProvider<DatePickerAdorner>
    {
        private readonly DesignerServices _services;

        public DatePickerAdornerProvider(DesignerServices services)
            : base(services)
        {
            _services = services;
        }

        protected override DatePickerAdorner CreatePooledAdorner()
        {
            // Services of any type other than ViewDesignerServices reach the adorner as null.
            return new DatePickerAdorner(_services as ViewDesignerServices);            
        }
    }
}
