// Stand-in for the vendor's XamContextMenu, ContextMenuService and ContextMenuManager on WPF's ContextMenu.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics.Controls.Menus
{
	public class OpeningEventArgs : EventArgs
	{
		private readonly UIElement _root;

		internal OpeningEventArgs(UIElement root, Point location)
		{
			_root = root;
			MouseClickLocation = location;
		}

		public bool Cancel { get; set; }

		public Point MouseClickLocation { get; private set; }

		/// <summary>Elements of type T under the click point, innermost first.</summary>
		public IEnumerable<T> GetClickedElements<T>() where T : DependencyObject
		{
			return XamContextMenu.ElementsAt<T>(_root, MouseClickLocation);
		}
	}

	public class ItemClickedEventArgs : EventArgs
	{
		internal ItemClickedEventArgs(XamMenuItem item)
		{
			Item = item;
		}

		public XamMenuItem Item { get; private set; }
	}

	public class XamContextMenu : ContextMenu
	{
		internal static XamContextMenu Active;

		public XamContextMenu()
		{
			AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(OnItemClick));
		}

		public event EventHandler<OpeningEventArgs> Opening;

		public event EventHandler<ItemClickedEventArgs> ItemClicked;

		/// <summary>Where the menu was opened, in the coordinates of the target's root element.</summary>
		public Point ContextMenuLocation { get; private set; }

		public Point MouseClickLocation { get { return ContextMenuLocation; } }

		protected override void OnOpened(RoutedEventArgs e)
		{
			UIElement root = RootOf(PlacementTarget);
			ContextMenuLocation = root != null ? Mouse.GetPosition(root) : new Point();

			var args = new OpeningEventArgs(root, ContextMenuLocation);
			var handler = Opening;
			if (handler != null)
				handler(this, args);

			if (args.Cancel)
			{
				IsOpen = false;
				return;
			}

			Active = this;
			base.OnOpened(e);
		}

		protected override void OnClosed(RoutedEventArgs e)
		{
			if (Active == this)
				Active = null;
			base.OnClosed(e);
		}

		private void OnItemClick(object sender, RoutedEventArgs e)
		{
			var item = e.OriginalSource as XamMenuItem;
			var handler = ItemClicked;
			if (item != null && handler != null)
				handler(this, new ItemClickedEventArgs(item));
		}

		private static UIElement RootOf(DependencyObject element)
		{
			UIElement root = element as UIElement;
			for (DependencyObject d = element; d != null; d = d is Visual ? VisualTreeHelper.GetParent(d) : null)
				if (d is UIElement)
					root = (UIElement)d;
			return root;
		}

		internal static IEnumerable<T> ElementsAt<T>(UIElement root, Point point) where T : DependencyObject
		{
			var found = new List<T>();
			if (root == null)
				return found;

			VisualTreeHelper.HitTest(root, null, r =>
			{
				for (DependencyObject d = r.VisualHit; d != null; d = VisualTreeHelper.GetParent(d))
					if (d is T && !found.Contains((T)d))
						found.Add((T)d);
				return HitTestResultBehavior.Continue;
			}, new PointHitTestParameters(point));

			return found;
		}
	}

	public class ContextMenuManager : DependencyObject
	{
		public static readonly DependencyProperty ContextMenuProperty = DependencyProperty.Register(
			"ContextMenu", typeof(XamContextMenu), typeof(ContextMenuManager), new PropertyMetadata(null));

		public XamContextMenu ContextMenu
		{
			get { return (XamContextMenu)GetValue(ContextMenuProperty); }
			set { SetValue(ContextMenuProperty, value); }
		}
	}

	public static class ContextMenuService
	{
		/// <summary>Attaches a manager to an element: its menu becomes the element's context menu.</summary>
		public static readonly DependencyProperty ManagerProperty = DependencyProperty.RegisterAttached(
			"Manager", typeof(ContextMenuManager), typeof(ContextMenuService), new PropertyMetadata(null, OnManagerChanged));

		public static ContextMenuManager GetManager(DependencyObject element)
		{
			return (ContextMenuManager)element.GetValue(ManagerProperty);
		}

		public static void SetManager(DependencyObject element, ContextMenuManager value)
		{
			element.SetValue(ManagerProperty, value);
		}

		public static void CloseActiveContextMenu()
		{
			if (XamContextMenu.Active != null)
				XamContextMenu.Active.IsOpen = false;
		}

		private static void OnManagerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var element = d as FrameworkElement;
			var manager = e.NewValue as ContextMenuManager;
			if (element != null)
				element.ContextMenu = manager != null ? manager.ContextMenu : null;
		}
	}
}
