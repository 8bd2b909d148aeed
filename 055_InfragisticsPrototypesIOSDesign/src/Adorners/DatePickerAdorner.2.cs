/*
 * Hosts a date-picker control inside the shared picker adorner and keeps it in step with the
 * adorned date picker model and the device orientation. Configure hands the model to
 * SetDatePickerModel, which refreshes the control and attaches handlers to the model, the
 * control's date changes and the device. When the model's date, format or current-date flag
 * changes, that setup runs again. A date picked in the control is written back to the model inside
 * a transaction, and Dispose detaches these handlers.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Internal;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Activation;
using DataObject = Infragistics.Models.Data.DataObject;

namespace Infragistics.Prototypes.IOS.Design.Adorners
{
	public class DatePickerAdorner : PickerAdornerBase
	{
		private readonly DatePickerContent _content;
		private DataObject _model;

		public DatePickerAdorner(Infragistics.Prototypes.Documents.Views.Services.ViewDesignerServices services)
			: base(services)
		{
			_content = new DatePickerContent();
			ContentControl.Content = _content;
		}

		public override void EnableAdorner()
		{
			base.EnableAdorner();
			// Hit testing follows the enabled state, so a disabled adorner's control takes no
			// mouse input.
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

			var viewServices = (ViewDesignerServices)Services;

			viewServices.View.Device.PropertyChanged -= DatePickerAdornerDevicePropertyChanged;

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
			var timepicker = AdornedModel as DatePicker;

			if (timepicker == null)
				return;

			// Control, Shift or Apple toggle selection: a selected picker is unselected, an
			// unselected one is added, and with no modifier an unselected picker becomes the only
			// selection.
			bool modifierKeysDown = (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift | ModifierKeys.Apple)) != 0;

			if (Services.SelectionServices.IsSelected(timepicker))
			{
				if (modifierKeysDown)
				{
					Services.SelectionServices.Unselect(timepicker);
				}
				return;
			}

			if (modifierKeysDown)
			{
				Services.SelectionServices.Select(timepicker);
				return;
			}

			Services.SelectionServices.SelectOnly(timepicker);
		}

		private void SetDatePickerModel(DataObject adornedModel)
		{
			if (_content == null)
			{
				return;
			}
			var viewServices = (ViewDesignerServices)Services;

			// The landscape layout applies only on iPhone; an iPad in landscape still gets false.
			var isLandscape = IsForIphone() && viewServices.View.Device.Orientation == DeviceOrientation.Landscape;
			_content.SetModel(adornedModel, isLandscape);

			if (_model != adornedModel)
			{
				if (_model != null)
				{
					_model.PropertyChanged -= ModelPropertyChanged;
				}

				// Removing before adding keeps at most one subscription even if this model was
				// already hooked.
				adornedModel.PropertyChanged -= ModelPropertyChanged;
				adornedModel.PropertyChanged += ModelPropertyChanged;
				_model = adornedModel;
			}

			// This method re-runs on every relevant model change, so each handler is removed
			// before being added to avoid stacking duplicates.
			_content.SelectedDateChanged -= SelectedDateChanged;
			_content.SelectedDateChanged += SelectedDateChanged;

			viewServices.View.Device.PropertyChanged -= DatePickerAdornerDevicePropertyChanged;
			viewServices.View.Device.PropertyChanged += DatePickerAdornerDevicePropertyChanged;
		}

		private void ModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{
			var model = sender as DatePicker;
			if (model != null)
			{
				// Only these three properties change what the control shows; other property
				// changes are ignored.
				if (e.Property.Name == DatePicker.DateTimeProperty.Name || e.Property.Name == DatePicker.FormatProperty.Name || e.Property.Name == DatePicker.DisplayCurrentDateProperty.Name)
				{
					SetDatePickerModel(sender as DataObject);
				}
			}
		}

		private void SelectedDateChanged(object sender, DateTime data)
		{
			var datePicker = AdornedModel as DatePicker;
			if (datePicker != null)
			{
				// When the picker was showing the current date, a picked date also turns that flag
				// off, in the same transaction as the date change.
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
					Services.ExecuteInsideTransaction(SR.ChangeDateTime, () =>
					{
						datePicker.DateTime = data;
					});
				}
			}
		}

		private void DatePickerAdornerDevicePropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{

			if (_content != null)
			{
				var viewServices = (ViewDesignerServices)Services;
				DeviceOrientation orientation = viewServices.View.Device.Orientation;
				// Uses the same iPhone-only landscape rule as SetDatePickerModel.
				_content.UpdateIsLandscapeProperty(IsForIphone() && orientation == DeviceOrientation.Landscape);
			}
		}
	}
}
