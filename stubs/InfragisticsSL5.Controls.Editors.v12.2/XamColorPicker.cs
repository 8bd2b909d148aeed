// Stand-in for the vendor's XamColorPicker: the selected color, palettes and drop-down state, on a WPF Control.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Infragistics.Controls.Editors.Primitives;

namespace Infragistics.Controls.Editors
{
	public class SelectedColorChangedEventArgs : EventArgs
	{
		public Color? NewColor { get; set; }
	}

	public class ColorPatch
	{
		public ColorPatch()
		{
		}

		public ColorPatch(Color color)
		{
			Color = color;
		}

		public Color Color { get; set; }

		public static implicit operator ColorPatch(Color color)
		{
			return new ColorPatch(color);
		}
	}

	public class ColorPalette : DependencyObject
	{
		public ColorPalette()
		{
			Colors = new ObservableCollection<ColorPatch>();
		}

		public ObservableCollection<ColorPatch> Colors { get; }
	}

	public class ColorPaletteCollection : ObservableCollection<ColorPalette>
	{
	}

	public class XamColorPicker : Control
	{
		public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
			"SelectedColor", typeof(Color?), typeof(XamColorPicker), new PropertyMetadata(null, OnSelectedColorChanged));

		public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(
			"IsDropDownOpen", typeof(bool), typeof(XamColorPicker), new PropertyMetadata(false, OnIsDropDownOpenChanged));

		public XamColorPicker()
		{
			ColorPalettes = new ColorPaletteCollection();
			ColorStripManager = new ColorStripManager();
			DropDownPopup = new Popup();
		}

		public event EventHandler<SelectedColorChangedEventArgs> SelectedColorChanged;

		public event EventHandler<CancelEventArgs> DropDownOpening;

		public event EventHandler<CancelEventArgs> DropDownClosing;

		public event EventHandler DropDownOpened;

		public event EventHandler DropDownClosed;

		public Color? SelectedColor
		{
			get { return (Color?)GetValue(SelectedColorProperty); }
			set { SetValue(SelectedColorProperty, value); }
		}

		public bool IsDropDownOpen
		{
			get { return (bool)GetValue(IsDropDownOpenProperty); }
			set { SetValue(IsDropDownOpenProperty, value); }
		}

		public Popup DropDownPopup { get; protected set; }

		public ColorPalette CurrentPalette { get; set; }

		public ColorPaletteCollection ColorPalettes { get; set; }

		public int DerivedPalettesCount { get; set; }

		public ColorStripManager ColorStripManager { get; protected set; }

		private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var picker = (XamColorPicker)d;
			var handler = picker.SelectedColorChanged;
			if (handler != null)
				handler(picker, new SelectedColorChangedEventArgs { NewColor = (Color?)e.NewValue });
		}

		/// <summary>Opening and closing can be canceled by the handlers; the popup follows.</summary>
		private static void OnIsDropDownOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var picker = (XamColorPicker)d;
			bool open = (bool)e.NewValue;
			var args = new CancelEventArgs();
			var handler = open ? picker.DropDownOpening : picker.DropDownClosing;
			if (handler != null)
				handler(picker, args);
			if (args.Cancel)
			{
				picker.SetCurrentValue(IsDropDownOpenProperty, !open);
				return;
			}
			picker.DropDownPopup.IsOpen = open;
			var done = open ? picker.DropDownOpened : picker.DropDownClosed;
			if (done != null)
				done(picker, EventArgs.Empty);
		}
	}
}
