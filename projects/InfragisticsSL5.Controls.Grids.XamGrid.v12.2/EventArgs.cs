// Stand-in for the vendor grid's event argument classes.
using System;
using System.ComponentModel;
using System.Windows;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
	public class CellClickedEventArgs : EventArgs
	{
		public Cell Cell { get; set; }
	}

	public class InitializeRowEventArgs : EventArgs
	{
		public Row Row { get; set; }
	}

	/// <summary>
	/// Setting Cancel in a ColumnSorting handler stops the grid from sorting that column.
	/// </summary>
	public class CancellableColumnEventArgs : CancelEventArgs
	{
		public Column Column { get; set; }
	}

	public class SortingCancellableEventArgs : CancellableColumnEventArgs
	{
	}

	public class CellControlAttachedEventArgs : EventArgs
	{
		public Cell Cell { get; set; }

		public bool IsDirty { get; set; }
	}

	/// <summary>
	/// Editor is the provider-made editor when there is one, otherwise the DataGrid's own editing
	/// element.
	/// </summary>
	public class EditingCellEventArgs : EventArgs
	{
		public Cell Cell { get; set; }

		public FrameworkElement Editor { get; set; }
	}

	public class BeginEditingCellEventArgs : CancelEventArgs
	{
		public Cell Cell { get; set; }
	}

	/// <summary>
	/// Setting Cancel keeps the cell in edit. NewValue starts as what the cell's content provider
	/// read back. The grid writes it to the item only when editing was not canceled and the value
	/// is not null, so a handler can change either field before that happens.
	/// </summary>
	public class ExitEditingCellEventArgs : CancelEventArgs
	{
		public Cell Cell { get; set; }

		public FrameworkElement Editor { get; set; }

		public bool EditingCanceled { get; set; }

		public object NewValue { get; set; }
	}
}
