// Stand-in for the vendor's XamTree and XamTreeItem: WPF TreeView/TreeViewItem with an active item.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Menus")]

namespace Infragistics.Controls.Menus
{
	public class XamTree : TreeView
	{
		private object _activeItem;

		public event EventHandler ActiveItemChanged;

		/// <summary>The item being worked on; setting it selects it.</summary>
		public object ActiveItem
		{
			get { return _activeItem; }
			set
			{
				if (_activeItem == value)
					return;
				_activeItem = value;
				var item = value as XamTreeItem;
				if (item != null)
					item.IsSelected = true;
				var handler = ActiveItemChanged;
				if (handler != null)
					handler(this, EventArgs.Empty);
			}
		}

		protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
		{
			base.OnSelectedItemChanged(e);
			ActiveItem = e.NewValue;
		}
	}

	public class XamTreeItem : TreeViewItem, INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public ExtendedVisibility CheckBoxVisibility { get; set; }

		public XamTree XamTree
		{
			get
			{
				for (ItemsControl parent = ItemsControl.ItemsControlFromItemContainer(this); parent != null;
					parent = ItemsControl.ItemsControlFromItemContainer(parent))
					if (parent is XamTree)
						return (XamTree)parent;
				return null;
			}
		}

		public ItemsControl ParentItem
		{
			get { return ItemsControl.ItemsControlFromItemContainer(this) as XamTreeItem; }
		}

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			var handler = PropertyChanged;
			if (handler != null && (e.Property == IsSelectedProperty || e.Property == IsExpandedProperty))
				handler(this, new PropertyChangedEventArgs(e.Property.Name));
		}
	}
}
