// Stand-in for the vendor's NodeLayout and XamDataTreeNodeLayout: which property of a data item holds its children.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;

namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// Maps a data item to the property that holds its children. A layout attached to a tree defers
	/// to the tree's layouts, so one layout can resolve children for items that belong to another
	/// layout.
	/// </summary>
	public class NodeLayout : DependencyObject
	{
		public NodeLayout()
		{
		}

		public NodeLayout(XamDataTree tree)
		{
			Tree = tree;
		}

		/// <summary>The name of the data item's property that holds its children.</summary>
		public string Key { get; set; }

		public DataTemplate EditorTemplate { get; set; }

		public XamDataTree Tree { get; internal set; }

		/// <summary>
		/// The base layout reads its children from the property named by Key. XamDataTreeNodeLayout
		/// overrides this to use ChildrenBindingPath instead.
		/// </summary>
		internal virtual string ChildrenPath
		{
			get { return Key; }
		}

		/// <summary>
		/// Uses the first of the tree's layouts that Matches the item, with NodeLayouts searched
		/// before GlobalNodeLayouts. That layout's path replaces this layout's own path. With no
		/// Tree, or no match, this layout's path is used. The property is read by reflection. The
		/// result is null for null data, an empty path, a missing property, or a value that is not
		/// IEnumerable. For example, with Key "Items" on an item whose Items is a list, that list
		/// is returned.
		/// </summary>
		internal IEnumerable GetChildren(object data)
		{
			string path = ChildrenPath;
			if (data == null)
				return null;

			if (Tree != null)
				foreach (NodeLayout layout in Tree.AllLayouts)
					if (layout.Matches(data))
					{
						path = layout.ChildrenPath;
						break;
					}

			PropertyInfo property = string.IsNullOrEmpty(path) ? null : data.GetType().GetProperty(path);
			return property != null ? property.GetValue(data, null) as IEnumerable : null;
		}

		/// <summary>
		/// Matches any item that has a public property named Key. An empty Key never matches.
		/// </summary>
		internal virtual bool Matches(object data)
		{
			return data != null && !string.IsNullOrEmpty(Key) && data.GetType().GetProperty(Key) != null;
		}
	}

	public class XamDataTreeNodeLayout : NodeLayout
	{
		public Type TargetType { get; set; }

		public string DisplayMemberPath { get; set; }

		public string ChildrenBindingPath { get; set; }

		public string IsActiveBindingPath { get; set; }

		public string IsExpandedBindingPath { get; set; }

		public string IsSelectedBindingPath { get; set; }

		public NodePresenterSettings Settings { get; set; }

		internal override string ChildrenPath
		{
			get { return ChildrenBindingPath; }
		}

		internal override bool Matches(object data)
		{
			return TargetType != null && TargetType.IsInstanceOfType(data);
		}
	}

	public class NodePresenterSettings : DependencyObject
	{
		public static readonly DependencyProperty EditDataContextProperty = DependencyProperty.Register(
			"EditDataContext", typeof(object), typeof(NodePresenterSettings), new PropertyMetadata(null));

		public System.Windows.Media.Brush Background { get; set; }

		public DataTemplate EditTemplate { get; set; }

		public System.Windows.Controls.ContextMenu ContextMenu { get; set; }

		public object EditDataContext
		{
			get { return GetValue(EditDataContextProperty); }
			set { SetValue(EditDataContextProperty, value); }
		}
	}

	public class NodeLayoutCollection : ObservableCollection<NodeLayout>
	{
	}
}
