using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Automation.Peers;


namespace Infragistics.Prototypes.Controls
{
	/// <summary>
	/// Represents an item in a ExtendedListBox.
	/// </summary>
	public class ExtendedListBoxItem : ListBoxItem
	{
		/// <summary>
		/// DependencyProperty for HandlesMouse.
		/// </summary>
		public static readonly DependencyProperty HandlesMouseProperty = DependencyProperty.Register("HandlesMouse", typeof(bool), typeof(ExtendedListBoxItem),
			new PropertyMetadata(false));

		/// <summary>
		/// Gets or sets whether the ExtendedListBoxItem handles the mouse.
		/// </summary>
		public bool HandlesMouse
		{
			get { return (bool)this.GetValue(ExtendedListBoxItem.HandlesMouseProperty); }
			set { this.SetValue(ExtendedListBoxItem.HandlesMouseProperty, value); }
		}

		/// <summary>
		/// Called before the MouseLeftButtonDown event occurs.
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			// When HandlesMouse is false, the base ListBoxItem press handling, which performs
			// selection, is skipped. The item default is false, but ExtendedListBox sets it from
			// ItemsHandleMouse.
			if (HandlesMouse)
			{
				base.OnMouseLeftButtonDown(e);
			}
			// Raised regardless of HandlesMouse. Any ClickCount above 1 counts, so a triple click
			// raises it as well.
			if (e.ClickCount > 1 && ItemDoubleClick != null)
			{
				ItemDoubleClick(this, e);
			}
		}

		/// <summary>
		/// Called before the MouseLeftButtonUp event occurs.
		/// </summary>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			// Skipped under the same condition as the press, so press and release handling stay
			// paired.
			if (HandlesMouse)
			{
				base.OnMouseLeftButtonUp(e);
			}
		}

		/// <summary>
		/// Occurs when the item is double-clicked.
		/// </summary>
		public event EventHandler<MouseButtonEventArgs> ItemDoubleClick;
	}

}
