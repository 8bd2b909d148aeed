using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.RecyclingManager;

namespace Infragistics.Controls.Grids
{
	/// <summary>
	/// A View is an object responsible for a rendering of the view-model.
	/// </summary>
	public class View
	{
		/// <summary>
		/// Default dimension of the axis choosers.
		/// </summary>
		internal const int AxisChooserDimension = 3;

		/// <summary>
		/// Represents the clipping area for the control.
		/// </summary>
		internal RectangleGeometry _clipRg;

		/// <summary>
		/// Identifies whether we have to execute measure loop.
		/// </summary>
		internal bool _isMeasureValid;

		/// <summary>
		/// Holds the reference to the data cells panel control.
		/// </summary>
		private PivotDataRowsPanel _dataCellsPanel;

		private PivotRowsPanel _rowsPanel;
		private PivotColumnsPanel _columnsPanel;
		private HiddenAxisChooser _columnChooser;
		private HiddenAxisChooser _rowChooser;

		/// <summary>
		/// Initializes a new instance of the <see cref="View"/> class.
		/// </summary>
		public View()
		{
			_clipRg = new RectangleGeometry();
		}

		/// <summary>
		/// Gets the reference to the data cells panel.
		/// </summary>
		public PivotDataRowsPanel DataRowsPanel
		{
			get 
			{ 
				return _dataCellsPanel; 
			}
			internal set 
			{ 
				_dataCellsPanel = value;

				if (_dataCellsPanel != null)
				{
					// The data panel takes the current Grid at assignment time; if Grid is set
					// later, this panel keeps the old value until reassigned.
					_dataCellsPanel.Grid = Grid;
				}
			}
		}

		/// <summary>
		/// Gets the rows panel object.
		/// </summary>
		public PivotRowsPanel RowsHeaderPanel  
		{
			get
			{
				return _rowsPanel;
			}
			internal set
			{
				// Assigning the same panel again is a no-op, so the scroll handler is never
				// attached twice.
				if (_rowsPanel != value)
				{
					if (_rowsPanel != null)
					{
						// Detach from the outgoing panel so a replaced panel no longer invalidates
						// this view's measure.
						_rowsPanel.ScrollValueChanged -= HeaderPanelScrollValueChanged;
					}

					_rowsPanel = value;
					if (_rowsPanel != null)
					{
						_rowsPanel.Grid = Grid;
						_rowsPanel.ScrollValueChanged += HeaderPanelScrollValueChanged;
					}
				}
			}
		}

		/// <summary>
		/// Gets the column panel object.
		/// </summary>
		public PivotColumnsPanel ColumnsHeaderPanel
		{
			get
			{
				return _columnsPanel;
			}
			internal set
			{
				if (_columnsPanel != value)
				{
					if (_columnsPanel != null)
					{
						_columnsPanel.ScrollValueChanged -= HeaderPanelScrollValueChanged;
					}

					_columnsPanel = value;
					if (_columnsPanel != null)
					{
						_columnsPanel.Grid = Grid;
						_columnsPanel.ScrollValueChanged += HeaderPanelScrollValueChanged;
					}
				}
			}
		}

		/// <summary>
		/// Gets the column chooser control.
		/// </summary>
		public HiddenAxisChooser ColumnChooser
		{
			get
			{					
				return _columnChooser;
			}	
			internal set
			{
				if (_columnChooser != value)
				{
					_columnChooser = value;

					if (_columnChooser != null)
					{
						// Binds the drop-down to the layout's live hidden-column list; picking an
						// item makes that column visible and closes the drop-down.
						_columnChooser.ItemsSource = GridLayout.HiddenColumns;

						// The handler is attached once per new chooser and never removed, so a
						// chooser assigned again after being replaced would carry two handlers.
						_columnChooser.SelectionChanged += (object sender, SelectionChangedEventArgs args) =>
						{
							// Selection can change to null, for example when the chosen item
							// leaves the hidden list, so only a non-null pick restores a column.
							if (_columnChooser.SelectedValue != null)
							{ 
								((PivotDataColumn)_columnChooser.SelectedValue).IsVisible = true;

								_columnChooser.IsDropDownOpen = false;
							}
						};				
					}
				}
			}
		}

        /// <summary>
		/// Gets the row chooser control.
		/// </summary>
		public HiddenAxisChooser RowChooser
		{
			get
			{					
				return _rowChooser;
			}	
			internal set
			{
				if (_rowChooser != value)
				{
					_rowChooser = value;

					if (_rowChooser != null)
					{
						// Same behavior as the column chooser, applied to the hidden-row list.
						_rowChooser.ItemsSource = GridLayout.HiddenRows;

						_rowChooser.SelectionChanged += (object sender, SelectionChangedEventArgs args) =>
						{
							if (_rowChooser.SelectedValue != null)
							{ 
								((PivotDataRow)_rowChooser.SelectedValue).IsVisible = true;

								_rowChooser.IsDropDownOpen = false;
							}
						};				
					}
				}
			}
		}

		/// <summary>
		/// Gets FieldChooserPanel
		/// </summary>
		public Panel FieldChooserPanel
		{
			get;
			internal set;
		}

		/// <summary>
		/// Gets the reference to the panel control that contains elements of the view.
		/// </summary>
		public PivotGridPanel Panel
		{
			get;
			internal set;
		}

		/// <summary>
		/// Gets the <see cref="XamPivotGrid"/> object.
		/// </summary>
		public XamPivotGrid Grid
		{
			get;
			internal set;
		}

		/// <summary>
		/// Gets the <see cref="PivotGridLayout"/> object.
		/// </summary>
		public PivotGridLayout GridLayout
		{
			get
			{
				// Throws if Grid has not been assigned yet, so the chooser setters need Grid
				// before InitView runs.
				return Grid.GridLayout;
			}
		}

		/// <summary>
		/// Arranges panel content.
		/// </summary>
		/// <param name="finalSize">The size available.</param>
		/// <returns></returns>
		protected internal virtual Size Arrange(Size finalSize)
		{
			// Clip to the arranged bounds so headers and cells scrolled past the edge are not
			// drawn outside the control.
			_clipRg.Rect = new Rect(0, 0, finalSize.Width, finalSize.Height);
			Panel.Clip = _clipRg;
			Panel.UpdateScrollInfo();

			return new Size(0, 0);
		}

		/// <summary>
		/// Measures the panel content.
		/// </summary>
		/// <param name="availableSize"></param>
		/// <returns></returns>
		protected internal virtual Size Measure(Size availableSize) 
		{
			// Only the first child marked as the top-left corner control is used; any later marked
			// children are ignored.
			foreach (var child in Panel.Children.Cast<FrameworkElement>().Where(PivotGridPanel.GetIsTopLeftCornerControl))
			{
				Panel.TopLeftCornerControl = child;
				break;
			}
			
			// Header row heights are reset to zero so each measure pass recomputes them instead of
			// keeping a larger earlier height.
			foreach (var headerRow in ColumnsHeaderPanel.PrivateRows)
			{
				headerRow.HeightInternal = 0;
			}

			return new Size(0, 0);
		}

		/// <summary>
		/// Adds child panel elements to the panel.
		/// </summary>
		public virtual void InitView()
		{
			ColumnChooser = this.GridLayout.ColumnChooser;
			RowChooser = this.GridLayout.RowChooser;
			
			RowsHeaderPanel = GridLayout.RowsHeaderPanel;
			ColumnsHeaderPanel = GridLayout.ColumnsHeaderPanel;
			FieldChooserPanel = GridLayout.FieldChooserPanel;
			DataRowsPanel = GridLayout.DataRowsPanel;

			// The corner control is found before the children are cleared so that it survives the
			// rebuild below.
			UIElement topLeftCornerControl = null;
			foreach (var child in Panel.Children.Cast<FrameworkElement>().Where(PivotGridPanel.GetIsTopLeftCornerControl))
			{
				topLeftCornerControl = child;
				break;
			}

			Panel.Children.Clear();

			// The choosers are added first, so they sit beneath later children in z-order.
			Panel.Children.Add(ColumnChooser);
			Panel.Children.Add(RowChooser);

			if (topLeftCornerControl != null)
			{
				Panel.Children.Add(topLeftCornerControl);
			}
		}

		/// <summary>
		/// Executes measure loop if the scroll offset has changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void HeaderPanelScrollValueChanged(object sender, EventArgs e)
		{
			// Clearing the flag makes GridView.Measure run another MeasureInternal pass, because
			// scrolling changes which header cells are realized.
			_isMeasureValid = false;
		}

		/// <summary>
		/// Gets the height of the top left corner control.
		/// </summary>
		/// <returns></returns>
		internal double GetTopLeftCornerControlHeight()
		{
			if (Panel.TopLeftCornerControl != null)
			{
				return Panel.TopLeftCornerControl.DesiredSize.Height;
			}

			return 0;
		}

		/// <summary>
		/// Gets the type of the recycling element object for the data row.
		/// </summary>
		/// <returns></returns>
		protected internal virtual Type DataRowRecyclingElementType()
		{
			return typeof(PivotDataCellsPanel);
		}

		/// <summary>
		/// Gets the instance of the recycling element object for the data row.
		/// </summary>
		/// <returns></returns>
		protected internal virtual PivotCellsPanel DataRowCreateInstanceOfRecyclingElement()
		{
			return new PivotDataCellsPanel();
		}

		/// <summary>
		/// Creates the rows header cell.
		/// </summary>
		/// <returns></returns>
		protected internal virtual PivotHeaderCell CreateRowHeaderCell()
		{
			var cell = new PivotRowHeaderCell();
			return cell;
		}

		/// <summary>
		/// Creates the column header cell.
		/// </summary>
		/// <returns></returns>
		protected internal virtual PivotHeaderCell CreateColumnHeaderCell()
		{
			var cell = new PivotColumnHeaderCell();
			return cell;
		}


		/// <summary>
		/// Using available width estimates minimal width of the column that contains the header elements.
		/// </summary>
		/// <param name="avaiableWidth">Total width</param>
		protected virtual void EstimateSharedColumnWidth(double avaiableWidth)
		{
		}
	}
}
