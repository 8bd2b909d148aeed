// Stand-in for the vendor grid's column model: Column and its kinds, widths, the column collection.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
	public enum ColumnWidthType { Auto, SizeToHeader, SizeToCells, Star, InitialAuto, Numeric }

	/// <summary>
	/// Pairs a width number with how it is meant. The bool constructor can only give Star or
	/// Numeric, so Auto and the other kinds need the second constructor. default(ColumnWidth) is
	/// Auto with value 0.
	/// </summary>
	public struct ColumnWidth
	{
		public ColumnWidth(double value, bool isStar)
		{
			Value = value;
			WidthType = isStar ? ColumnWidthType.Star : ColumnWidthType.Numeric;
		}

		public ColumnWidth(double value, ColumnWidthType widthType)
		{
			Value = value;
			WidthType = widthType;
		}

		public double Value { get; set; }

		public ColumnWidthType WidthType { get; set; }
	}

	public struct RowHeight
	{
		public RowHeight(double value)
		{
			Value = value;
		}

		public double Value { get; set; }
	}

	/// <summary>
	/// The common base of columns and column layouts. The grid's keyed lookups find entries by Key,
	/// and cells bind to the data property that Key names.
	/// </summary>
	public abstract class ColumnBase : DependencyObject, INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public string Key { get; set; }

		public ColumnLayout ColumnLayout { get; internal set; }

		protected virtual void OnPropertyChanged(string name)
		{
			// The handler is copied first so that a handler removed on another thread between the
			// check and the call cannot leave a null to invoke.
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(name));
		}
	}

	/// <summary>
	/// Holds the settings the grid copies into its own DataGrid columns. The grid reads them only
	/// when its column collection changes, not when one property changes.
	/// </summary>
	public class Column : ColumnBase
	{
		/// <summary>
		/// A null width means no width was set, and the grid then keeps the DataGrid's default
		/// width.
		/// </summary>
		private ColumnWidth? _width;

		public Column()
		{
			// New columns start visible because AllVisibleChildColumns keeps only Visible columns,
			// and only those are shown and get cells.
			Visibility = Visibility.Visible;
		}

		public string HeaderText { get; set; }

		public ColumnWidth? Width
		{
			get { return _width; }
			set { _width = value; OnPropertyChanged("Width"); }
		}

		public double MinimumWidth { get; set; }

		/// <summary>
		/// The grid applies this only when it is above zero, so 0 leaves the column without a
		/// maximum.
		/// </summary>
		public double MaximumWidth { get; set; }

		public object SortComparer { get; set; }

		public bool IsReadOnly { get; set; }

		public Visibility Visibility { get; set; }

		public IValueConverter ValueConverter { get; set; }

		public Style EditorStyle { get; set; }

		/// <summary>
		/// A plain column has no provider, so the grid shows it as bound text. Only EditableColumn
		/// returns anything else.
		/// </summary>
		internal virtual ColumnContentProviderBase CreateContentProvider()
		{
			return null;
		}
	}

	/// <summary>
	/// Routes the grid's internal factory to a protected one that subclasses implement. A null
	/// result sends the column down the text path in SyncColumns.
	/// </summary>
	public abstract class EditableColumn : Column
	{
		protected abstract ColumnContentProviderBase GenerateContentProvider();

		internal override ColumnContentProviderBase CreateContentProvider()
		{
			return GenerateContentProvider();
		}
	}

	public class TextColumn : EditableColumn
	{
		public string FormatString { get; set; }

		public TextWrapping TextWrapping { get; set; }

		/// <summary>
		/// Returning null makes the grid show this column through its bound text column.
		/// </summary>
		protected override ColumnContentProviderBase GenerateContentProvider()
		{
			return null;
		}
	}

	public class DateColumn : EditableColumn
	{
		protected override ColumnContentProviderBase GenerateContentProvider()
		{
			return null;
		}
	}

	public class ImageColumn : Column
	{
	}

	public class UnboundColumn : Column
	{
		public DataTemplate ItemTemplate { get; set; }
	}

	public class TemplateColumn : EditableColumn
	{
		public DataTemplate ItemTemplate { get; set; }

		public DataTemplate EditorTemplate { get; set; }

		protected override ColumnContentProviderBase GenerateContentProvider()
		{
			// Without an ItemTemplate there is nothing to show, so null makes this a text column.
			// SyncColumns calls this once to test the column, and ProviderColumn calls it again
			// for each cell, so every cell gets its own provider.
			return ItemTemplate == null ? null : new TemplateColumnContentProvider(this);
		}
	}

	/// <summary>Shows a template column's cell as its template over the row's data, in a cell control.</summary>
	internal class TemplateColumnContentProvider : ColumnContentProviderBase
	{
		private readonly TemplateColumn _column;

		internal TemplateColumnContentProvider(TemplateColumn column)
		{
			_column = column;
		}

		public override FrameworkElement ResolveDisplayElement(Cell cell, Binding cellBinding)
		{
			return Present(cell, _column.ItemTemplate);
		}

		protected override FrameworkElement ResolveEditorControl(Cell cell, object editorValue, double availableWidth, double availableHeight, Binding editorBinding)
		{
			// Edit mode falls back to the display template when no EditorTemplate is set.
			return Present(cell, _column.EditorTemplate ?? _column.ItemTemplate);
		}

		private static FrameworkElement Present(Cell cell, DataTemplate template)
		{
			// The content is the whole data item, not the cell's value, so the template binds to
			// the item's own properties. The control is stored on the cell so the cell can reach
			// what shows it.
			var control = new CellControl { Content = cell.Row.Data, ContentTemplate = template, Cell = cell };
			cell.Control = control;
			return control;
		}
	}

	public class GroupColumn : Column
	{
		public GroupColumn()
		{
			Columns = new ColumnBaseCollection();
		}

		public ColumnBaseCollection Columns { get; }
	}

	public class ColumnLayout : ColumnBase
	{
		public ColumnLayout()
		{
			Columns = new ColumnBaseCollection();
		}

		public ColumnBaseCollection Columns { get; }
	}

	/// <summary>The grid's columns; <see cref="AllColumns"/> flattens group columns.</summary>
	public class ColumnBaseCollection : ObservableCollection<ColumnBase>
	{
		public ColumnBase this[string key]
		{
			// Searches only the top level and returns the first column with that key, or null.
			// AllColumns also finds columns inside groups.
			get { return this.FirstOrDefault(c => c.Key == key); }
		}

		public ReadOnlyKeyedColumnBaseCollection<Column> AllColumns
		{
			// A new list is built on every read, so the result is a snapshot that later adds and
			// removes do not change.
			get { return new ReadOnlyKeyedColumnBaseCollection<Column>(Flatten(this).ToList()); }
		}

		public ReadOnlyKeyedColumnBaseCollection<Column> AllVisibleChildColumns
		{
			// Group columns themselves are left out, but their children are kept. Visibility is
			// tested per column, so a visible child of a hidden group still appears.
			get { return new ReadOnlyKeyedColumnBaseCollection<Column>(Flatten(this).Where(c => c.Visibility == Visibility.Visible && !(c is GroupColumn)).ToList()); }
		}

		public void RemoveRange(IEnumerable<ColumnBase> columns)
		{
			// The list is copied first so that passing this collection itself, or a view over it,
			// does not change the sequence while items are removed.
			foreach (ColumnBase column in columns.ToList())
				Remove(column);
		}

		/// <summary>
		/// Walks depth-first and gives each group before its children. For [A, G(B, C), D] it
		/// yields A, G, B, C, D. Entries that are not a Column, such as a ColumnLayout, are skipped
		/// along with anything under them.
		/// </summary>
		private static IEnumerable<Column> Flatten(IEnumerable<ColumnBase> columns)
		{
			foreach (Column column in columns.OfType<Column>())
			{
				yield return column;
				var group = column as GroupColumn;
				if (group != null)
					foreach (Column child in Flatten(group.Columns))
						yield return child;
			}
		}
	}

	public class ReadOnlyKeyedColumnBaseCollection<T> : ReadOnlyCollection<T> where T : ColumnBase
	{
		public ReadOnlyKeyedColumnBaseCollection(IList<T> list) : base(list)
		{
		}

		public T this[string key]
		{
			// Returns the first match by key, or null when no column has that key.
			get { return this.FirstOrDefault(c => c.Key == key); }
		}
	}
}
