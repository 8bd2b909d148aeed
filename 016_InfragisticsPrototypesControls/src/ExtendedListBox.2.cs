using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Prototypes.Controls
{
	/// <summary>
	/// Represents a selectable list of items.
	/// </summary>
	public class ExtendedListBox : ListBox
	{
		/// <summary>
		/// Initializes a new instance of the ExtendedListBox class.
		/// </summary>
		public ExtendedListBox()
		{
			// Selects the default style keyed by this type, so the control does not fall back to
			// the plain ListBox template.
			this.DefaultStyleKey = typeof(ExtendedListBox);
		}

		/// <summary>
		/// DependencyProperty for HandlesNavigation.
		/// </summary>
		public static readonly DependencyProperty HandlesNavigationProperty = DependencyProperty.Register("HandlesNavigation", typeof(bool), typeof(ExtendedListBox),
			new PropertyMetadata(true));

		/// <summary>
		/// Gets or sets whether arrow-key navigation is handled by the ListBox.
		/// </summary>
		public bool HandlesNavigation
		{
			get { return (bool)this.GetValue(ExtendedListBox.HandlesNavigationProperty); }
			set { this.SetValue(ExtendedListBox.HandlesNavigationProperty, value); }
		}
		/// <summary>
		/// DependencyProperty for ItemsHandleMouse.
		/// </summary>
		public static readonly DependencyProperty ItemsHandleMouseProperty = DependencyProperty.Register("ItemsHandleMouse", typeof(bool), typeof(ExtendedListBox),
			new PropertyMetadata(true));

		/// <summary>
		/// Gets or sets whether the items in the ListBox handle the mouse.
		/// </summary>
		public bool ItemsHandleMouse
		{
			get { return (bool)this.GetValue(ExtendedListBox.ItemsHandleMouseProperty); }
			set { this.SetValue(ExtendedListBox.ItemsHandleMouseProperty, value); }
		}

		///<summary>
		/// Creates or identifies the element that is used to display the given item.
		/// </summary>
		///<returns>
		/// The element that is used to display the given item.
		/// </returns>
		protected override DependencyObject GetContainerForItemOverride()
		{
			// Containers must be ExtendedListBoxItem, because the prepare and clear overrides skip
			// any other container type.
			return new ExtendedListBoxItem();
		}

		///<summary>
		/// Prepares the specified element to display the specified item.
		/// </summary>
		///<param name="item">
		/// Specifies the item to display.
		/// </param>
		///<param name="element">
		/// The element used to display the specified item.
		/// </param>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);

			ExtendedListBoxItem elem = element as ExtendedListBoxItem;
			if (elem != null)
			{
				// The value is copied once, when the container is prepared. A later change to
				// ItemsHandleMouse does not reach containers that are already prepared.
				elem.HandlesMouse = ItemsHandleMouse;
				elem.ItemDoubleClick += ItemDoubleClickHandler;
				elem.MouseLeftButtonDown += this.ItemMouseLeftButtonDownHandler;
			}
		}

		/// <summary>
		/// Undoes the effects of the PrepareContainerForItemOverride(DependencyObject, Object) method.
		/// </summary>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item)
		{
			ExtendedListBoxItem elem = element as ExtendedListBoxItem;
			if (elem != null)
			{
				// Mirrors the subscriptions made in PrepareContainerForItemOverride. Without this,
				// a container prepared again would raise each event twice.
				elem.ItemDoubleClick -= ItemDoubleClickHandler;
				elem.MouseLeftButtonDown -= this.ItemMouseLeftButtonDownHandler;
			}
			base.ClearContainerForItemOverride(element, item);
		}

		/// <summary>
		///  Returns no automation peer for the ExtendedListBox.
		/// </summary>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			// With a null peer, the list exposes no UI automation tree.
			return null;
		}

		//pass only A, Delete and Back to the base; navigation keys are handled according to HandlesNavigation
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Only A, Delete and Back reach the base ListBox. Navigation keys are never forwarded
			// to it. HandlesNavigation only decides whether they are marked handled, which stops
			// them from bubbling to parent elements. All other keys are ignored here.
			switch (e.Key)
			{
				case Key.A:
				case Key.Delete:
				case Key.Back:
					base.OnKeyDown(e);
					break;
				case Key.Ctrl:
				case Key.PageUp:
				case Key.PageDown:
				case Key.End:
				case Key.Home:
				case Key.Left:
				case Key.Up:
				case Key.Right:
				case Key.Down:
					e.Handled = HandlesNavigation;
					break;
			}
		}

		/// <summary>
		/// Re-raises the item's double-click from the list, so consumers subscribe once. The sender
		/// stays the item container.
		/// </summary>
		private void ItemDoubleClickHandler(object sender, MouseButtonEventArgs e)
		{
			if (ItemDoubleClick != null)
			{
				ItemDoubleClick(sender, e);
			}
		}

		/// <summary>
		/// Re-raises the item's press from the list. The sender is the item container.
		/// </summary>
		private void ItemMouseLeftButtonDownHandler(object sender, MouseButtonEventArgs e)
		{
			if (ItemMouseLeftButtonDown != null)
			{
				ItemMouseLeftButtonDown(sender, e);
			}
		}

		/// <summary>
		/// Occurs when an item is double-clicked.
		/// </summary>
		public event EventHandler<MouseButtonEventArgs> ItemDoubleClick;

		/// <summary>
		/// Occurs when an item MouseLeftButtonDown occurs.
		/// </summary>
		public event EventHandler<MouseButtonEventArgs> ItemMouseLeftButtonDown;
	}
}
