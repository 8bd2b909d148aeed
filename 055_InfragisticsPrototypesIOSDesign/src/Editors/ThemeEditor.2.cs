/*
 * Property editor that lets the user pick a theme from a list box in its template, storing the
 * theme's string key as the property value. Theme pairs a display color with that key.
 * ValueChanged selects the list item whose key matches the current value. A user selection writes
 * the chosen key back, wrapped in begin-edit and end-edit events.
 */
namespace Infragistics.Prototypes.IOS.Design.Editors
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;

	public class Theme
	{
		public System.Windows.Media.Color Color { get; set; }
		public string Key { get; set; }
	}

	public class ThemeEditor : Infragistics.Models.PropertyEditor.EditControls.PropertyEditorControl
	{
		public static readonly DependencyProperty ThemesProperty = DependencyProperty.Register("ThemesProperty", typeof(List<Theme>), typeof(ThemeEditor), null);
		private ListBox _listBox;

		public List<Theme> Themes
		{
			get
			{
				return (List<Theme>)GetValue(ThemesProperty);
			}
			set
			{
				SetValue(ThemesProperty, value);
			}
		}

		public override void OnApplyTemplate()
		{
			this._listBox = this.GetTemplateChild( "ThemesListBox" ) as ListBox;

			if (this._listBox != null)
				this._listBox.SelectionChanged += this.SelectedThemeChanged;
		}

		public override Type GetControlExpectedType()
		{
			return typeof(string);
		}

		protected override void ValueChanged()
		{
			base.ValueChanged();

			if (this._listBox != null)
				this._listBox.SelectedItem = this.Themes.FirstOrDefault( theme => theme.Key.Equals( this.Value ) );
		}

		private void SelectedThemeChanged(object sender, SelectionChangedEventArgs e)
		{
			// Selection changes made while the base reports Initializing are not written back.
			if (base.Initializing)
				return;

			var newValue = _listBox.SelectedItem as Theme;

			// A cleared selection writes a null key.
			string newKeyValue = null;

			if(newValue != null)
				newKeyValue = newValue.Key;

			base.RaiseBeginEdit();
			base.InvokePropertyChanged(newKeyValue);
			base.RaiseEndEdit();
		}
	}
}
