// Stand-in for the vendor grid's element classes and the column content provider (Grids.Primitives).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Infragistics.Controls.Grids.Primitives
{
	public class CellControlBase : ContentControl
	{
		/// <summary>
		/// The grid sets Cell when it builds the control, which links the element back to its row
		/// and column.
		/// </summary>
		public CellBase Cell { get; internal set; }
	}

	public class HeaderCellControl : CellControlBase
	{
		/// <summary>
		/// Stays null until the grid assigns the header cell.
		/// </summary>
		public Column Column { get { return Cell == null ? null : Cell.Column; } }
	}

	/// <summary>Makes the display and editor elements of a column's cells.</summary>
	public abstract class ColumnContentProviderBase
	{
		public abstract FrameworkElement ResolveDisplayElement(Cell cell, Binding cellBinding);

		/// <summary>
		/// The grid reaches this only through ResolveEditor, which always passes a null binding.
		/// </summary>
		protected abstract FrameworkElement ResolveEditorControl(Cell cell, object editorValue, double availableWidth, double availableHeight, Binding editorBinding);

		/// <summary>
		/// The default null means the grid writes nothing back to the item when an edit ends.
		/// </summary>
		public virtual object ResolveValueFromEditor(Cell cell)
		{
			return null;
		}

		public virtual void AdjustDisplayElement(Cell cell)
		{
		}

		public virtual void ResetContent()
		{
		}

		internal FrameworkElement ResolveEditor(Cell cell, object editorValue, double availableWidth, double availableHeight)
		{
			// The grid's columns call this with the cell's current value and the DataGrid cell's
			// actual width and height.
			return ResolveEditorControl(cell, editorValue, availableWidth, availableHeight, null);
		}
	}
}

namespace Infragistics.Controls.Grids
{
	public class CellControl : Infragistics.Controls.Grids.Primitives.CellControlBase
	{
	}
}
