// Stand-in for the vendor grid's settings objects: values the grid holds.
using System.Windows;

namespace Infragistics.Controls.Grids
{
	/// <summary>
	/// An unset FilteringSettings.AllowFiltering holds zero, which is None, the first member here.
	/// </summary>
	public enum FilterUIType { None, FilterRowTop, FilterRowBottom, FilterMenu }

	public enum CellSelectionAction { SelectCell, SelectRow }

	public enum SelectionType { None, Single, Multiple }

	public enum SummaryScope { ColumnLayout, ChildBand }

	public enum SummaryRowLocation { None, Top, Bottom, TopAndBottom }

	public enum SummaryExecution { PriorToFilteringAndPaging, AfterFilteringAndPaging }

	public enum GroupByOperation { GroupByRows, MergeCells }

	/// <summary>
	/// GroupBySettings.AllowGroupByArea starts at Hidden, the member with value zero, until a value
	/// is assigned.
	/// </summary>
	public enum GroupByAreaLocation { Hidden, Top, Bottom }

	public enum EditingType { None, Cell, Row, Hover }

	public class FillerColumnSettings
	{
		public Style Style { get; set; }

		public Style HeaderStyle { get; set; }

		public Style FooterStyle { get; set; }
	}

	public class SortingSettings
	{
		/// <summary>
		/// AllowSorting is the only property in these settings with an initializer, so sorting
		/// starts on, while every other property keeps its type's default (zero, false or null).
		/// </summary>
		public bool AllowSorting { get; set; } = true;
	}

	public class FilteringSettings
	{
		public FilterUIType AllowFiltering { get; set; }
	}

	public class GroupBySettings
	{
		public GroupByAreaLocation AllowGroupByArea { get; set; }

		public GroupByOperation GroupByOperation { get; set; }
	}

	public class SummaryRowSettings
	{
		public SummaryRowLocation AllowSummaryRow { get; set; }

		public SummaryScope SummaryScope { get; set; }

		public SummaryExecution SummaryExecution { get; set; }
	}

	public class SelectionSettings
	{
		public CellSelectionAction CellClickAction { get; set; }

		public SelectionType RowSelection { get; set; }
	}

	public class EditingSettings
	{
		/// <summary>
		/// Editing starts off: an unassigned AllowEditing is None, the zero member.
		/// </summary>
		public EditingType AllowEditing { get; set; }

		public bool IsEnterKeyEditingEnabled { get; set; }
	}

	public class PagerSettings
	{
		/// <summary>
		/// PageSize defaults to 0, and nothing here rejects a zero or negative size.
		/// </summary>
		public int PageSize { get; set; }
	}
}
