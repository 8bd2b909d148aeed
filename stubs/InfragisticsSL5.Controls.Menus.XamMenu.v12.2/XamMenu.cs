// Stand-in for the vendor's XamMenu, XamMenuItem and XamMenuSeparator: WPF Menu, MenuItem and Separator.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Menus
{
	public enum MenuItemPosition { Auto, TopMost }

	public class XamMenu : Menu
	{
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
			"Orientation", typeof(Orientation), typeof(XamMenu), new PropertyMetadata(Orientation.Horizontal));

		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		public Orientation MenuOrientation
		{
			get { return Orientation; }
			set { Orientation = value; }
		}

		public bool ExpandOnHover { get; set; }
	}

	public class XamMenuItem : MenuItem
	{
		public MenuItemPosition SubmenuPreferredLocation { get; set; }

		/// <summary>Raised with plain EventArgs, as the callers' handlers take them.</summary>
		public new event EventHandler Click;

		protected override void OnClick()
		{
			base.OnClick();
			var handler = Click;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}

	public class XamMenuSeparator : Separator
	{
	}
}
