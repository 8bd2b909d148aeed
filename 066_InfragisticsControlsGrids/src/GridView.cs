/*
 * Lays out a pivot grid inside its panel: the column header panel sits on top to the right of the
 * shared row-header column, and the rows data area sits below it, starting right of the field
 * chooser. InitView must run before Measure and Arrange, because it wires the panels in and
 * re-adds them to the panel's children. Measure repeats MeasureInternal until no header or rows
 * panel raises ScrollValueChanged during a pass; each such event clears the shared _isMeasureValid
 * flag through HeaderPanelScrollValueChanged. Arrange then places each element using the shared
 * column width and desired sizes from that measure.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.RecyclingManager;

namespace Infragistics.Controls.Grids
{
	/// <summary>
	/// Implements grid specific rendering logic.
	/// </summary>
	public class GridView : View
	{
		private PivotRowDataAreaPanel _rowsPanel;

		/// <summary>
		/// Gets the rows data area panel object.
		/// </summary>
		public PivotRowDataAreaPanel RowsDataAreaPanel  
		{
			get
			{
				return _rowsPanel;
			}
			internal set
			{
				// The handler is moved only when the reference actually changes, so the same panel
				// is never subscribed twice. Grid is copied onto the panel only at that moment.
				if (_rowsPanel != value)
				{
					if (_rowsPanel != null)
					{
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
		/// Adds child panel elements to the panel.
		/// </summary>
		public override void InitView()
		{
			// The base InitView uses Panel.Children, so nothing can be set up without a panel.
			if (Panel == null)
			{
				return;
			}

			base.InitView();

			// The base InitView cleared Panel.Children, so the header and rows panels must be
			// added again. The Contains check keeps a panel from being added twice.
			if (ColumnsHeaderPanel != null && !Panel.Children.Contains(ColumnsHeaderPanel))
			{
				Manager.ReleaseAll(ColumnsHeaderPanel);
				Panel.Children.Add(ColumnsHeaderPanel);
			}

			RowsDataAreaPanel = this.GridLayout.RowsDataAreaPanel;
			if (RowsDataAreaPanel != null && !Panel.Children.Contains(RowsDataAreaPanel))
			{
				Manager.ReleaseAll(RowsDataAreaPanel);
				Panel.Children.Add(RowsDataAreaPanel);
			}
		}

		/// <summary>
		/// Positions child elements.
		/// </summary>
		/// <param name="finalSize">Available space.</param>
		/// <returns>Final space that the element takes to arrange itself.</returns>
		protected internal override Size Arrange(Size finalSize)
		{
			base.Arrange(finalSize);

			var rowsWidth = Panel.SharedSizeColumn.Width.Value;
			// The header band is as tall as the taller of the corner control and the column
			// headers.
			var columnsHeight = Math.Max(GetTopLeftCornerControlHeight(), ColumnsHeaderPanel.DesiredSize.Height);

			if (Panel.TopLeftCornerControl != null)
			{
				Panel.TopLeftCornerControl.Arrange(new Rect(0, 0, rowsWidth, columnsHeight));
			}

			var columnsArea = new Point(rowsWidth, 0);

			var columnsAreaSize = new Size(0, 0);

			// For example, rowsWidth 120, finalSize.Width 500 and a header desired width of 600
			// give Min(380, 600) = 380. With rowsWidth 600 the width becomes 0.
			columnsAreaSize.Width = rowsWidth > finalSize.Width ? 0 : Math.Min(finalSize.Width - rowsWidth, ColumnsHeaderPanel.DesiredSize.Width);
			columnsAreaSize.Height = columnsHeight;

			if (ColumnChooser != null)
			{
				if (GridLayout.HiddenColumns.Count > 0 && Grid.HiddenAxisSettings.AllowColumnChooser)
				{
                    // An unset (NaN) Width falls back to AxisChooserDimension.
                    double columnChooserWidth = double.IsNaN(ColumnChooser.Width) ? AxisChooserDimension : ColumnChooser.Width;
                    ColumnChooser.Arrange(new Rect()
                   {
                       X = columnsArea.X,
                       Y = columnsArea.Y,
                       Width = columnChooserWidth,
                       Height = columnsAreaSize.Height
                   });
				}
				else
				{
					// With nothing to choose, or choosing not allowed, the chooser gets an empty
					// rect far outside the panel rather than being removed.
					ColumnChooser.Arrange(new Rect(-1000, -1000, 0, 0));
				}
			}

			if (columnsAreaSize.Width >= 0 && columnsAreaSize.Height >= 0)
			{
				ColumnsHeaderPanel.Arrange(new Rect(columnsArea, columnsAreaSize));
			}

			var fieldChooserPanelWidth = 0.0;
			if (FieldChooserPanel != null)
			{ 
				var renderSize = FieldChooserPanel.RenderSize;
				fieldChooserPanelWidth = renderSize.Width;
			}

			// The rows data area starts below the header band and to the right of the field
			// chooser, and takes the remaining width.
			columnsArea.Y = columnsHeight;
			columnsArea.X = fieldChooserPanelWidth;
			columnsAreaSize.Width = 0;

			if (finalSize.Width - fieldChooserPanelWidth > 0)
			{
			    columnsAreaSize.Width = finalSize.Width - fieldChooserPanelWidth;
			}

			// For example, a header band of 40, finalSize.Height 300 and a desired rows height of
			// 500 give Min(260, 500) = 260.
			columnsAreaSize.Height = columnsArea.Y > finalSize.Height ? 0 : Math.Min(finalSize.Height - columnsArea.Y, RowsDataAreaPanel.DesiredSize.Height);
			if (RowChooser != null)
			{
				if (GridLayout.HiddenRows.Count > 0 && Grid.HiddenAxisSettings.AllowRowChooser)
				{
					// For example, a shared column ActualWidth of 150 minus a field chooser width
					// of 40 gives 110. A negative result is clamped to 0.
					double rowChooserWidth = Panel.SharedSizeColumn.ActualWidth - fieldChooserPanelWidth;
					if (rowChooserWidth < 0)
					{
						rowChooserWidth = 0;
					}
					double rowChooserHeight = double.IsNaN(RowChooser.Height) ? AxisChooserDimension : RowChooser.Height;
					RowChooser.Arrange(new Rect()
					{
						X = columnsArea.X,
						Y = columnsArea.Y,
						Width = rowChooserWidth,
						Height = rowChooserHeight
					});
				}
				else
				{
					RowChooser.Arrange(new Rect(-1000, -1000, 0, 0));
				}
			}

			if (columnsAreaSize.Width >= 0 && columnsAreaSize.Height >= 0)
			{
				RowsDataAreaPanel.Arrange(new Rect(columnsArea, columnsAreaSize));
			}

			return finalSize;
		}


		/// <summary>
		/// Measures the content of the panel.
		/// </summary>
		/// <param name="availableSize"></param>
		/// <returns></returns>
		protected internal override Size Measure(Size availableSize)
		{
			base.Measure(availableSize);

			// Gets the width of the field chooser panel.
			var fieldChooserPanelWidth = 0.0;
			if (FieldChooserPanel != null)
			{
				FieldChooserPanel.Measure(availableSize);
				var size = FieldChooserPanel.DesiredSize;
				fieldChooserPanelWidth = size.Width;
			}

			var avSize = availableSize;
			// _isMeasureValid is set before each pass, so a pass that raises no scroll event ends
			// the loop. A scroll change during the pass clears the flag and forces another pass.
			while (!_isMeasureValid)
			{
				_isMeasureValid = true;
				MeasureInternal(avSize);
			}

			// Resetting the flag makes the next Measure call run at least one pass.
			_isMeasureValid = false;

			// For example, a shared column of 100, headers of 300 and a field chooser of 50 give
			// 450. That is raised to the rows panel's width if larger, then capped at
			// availableSize.Width.
			var width = Panel.SharedSizeColumn.Width.Value + ColumnsHeaderPanel.DesiredSize.Width + fieldChooserPanelWidth;
			width = Math.Max(width, RowsDataAreaPanel.DesiredSize.Width);
			if (width > availableSize.Width)
			{
				width = availableSize.Width;
			}

			var height = Math.Max(GetTopLeftCornerControlHeight(), ColumnsHeaderPanel.DesiredSize.Height) + RowsDataAreaPanel.DesiredSize.Height;
			if (height > availableSize.Height)
			{
				height = availableSize.Height;
			}

			return new Size(width, height);
		}

		private void MeasureInternal(Size availableSize)
		{
			ColumnsHeaderPanel.InvalidateMeasure();
			RowsDataAreaPanel.InvalidateMeasure();

			if (Panel.TopLeftCornerControl != null)
			{
				// The corner is measured first so that GetTopLeftCornerControlHeight has a value
				// for the height calculation below.
				Panel.TopLeftCornerControl.Measure(new Size(availableSize.Width, availableSize.Height));
			}

			// An empty rows header area still reserves Grid.MinEmptyRowsHeaderWidth.
			var rowsWidth = this.GridLayout.RowsHeaderAreaWidth;
			if (rowsWidth == 0)
			{
				rowsWidth = Grid.MinEmptyRowsHeaderWidth;
			}

			var columnsWidth = availableSize.Width;
			// With unbounded width, the column headers also get infinite width and the column
			// chooser is not measured.
			if (!double.IsPositiveInfinity(availableSize.Width))
			{
				columnsWidth = availableSize.Width - rowsWidth;
				if (columnsWidth < 0)
				{
					columnsWidth = 0;
				}

				if (GridLayout.HiddenColumns.Count > 0 && ColumnChooser != null)
				{
					if (Grid.HiddenAxisSettings.HiddenColumnChooserStyle != null)
					{
						ColumnChooser.Style = Grid.HiddenAxisSettings.HiddenColumnChooserStyle;
					}
					double columnChooserWidth = double.IsNaN(ColumnChooser.Width) ? AxisChooserDimension : ColumnChooser.Width;
					ColumnChooser.Measure(new Size(columnChooserWidth, 1.0));
				}
			}

			// measure the columns header panel
			var columnsAreaSize = new Size(columnsWidth, availableSize.Height);
			ColumnsHeaderPanel.InvalidateMeasure();
			ColumnsHeaderPanel.Measure(columnsAreaSize);

			var columnsHeight = availableSize.Height;
			if (!double.IsPositiveInfinity(availableSize.Height))
			{
				if (GridLayout.HiddenRows.Count > 0 && RowChooser != null)
				{
					if (Grid.HiddenAxisSettings.HiddenRowChooserStyle != null)
					{
						RowChooser.Style = Grid.HiddenAxisSettings.HiddenRowChooserStyle;
					}
					var rowChooserHeight = double.IsNaN(RowChooser.Height) ? AxisChooserDimension : RowChooser.Height;
					RowChooser.Measure(new Size(Panel.SharedSizeColumn.ActualWidth, rowChooserHeight));
				}

				// The rows area gets what remains below the header band, never less than 0.
				columnsHeight = availableSize.Height - Math.Max(GetTopLeftCornerControlHeight(), ColumnsHeaderPanel.DesiredSize.Height);
				if (columnsHeight < 0)
				{
					columnsHeight = 0;
				}
			}

			// measure the rows area panel
			var columnsAreaSize1 = new Size(availableSize.Width, columnsHeight);
			// The rows panel is measured with the full width, not the width left after the row
			// headers.
			RowsDataAreaPanel.Measure(columnsAreaSize1);

			// Find the rows header area's width
			EstimateSharedColumnWidth(availableSize.Width);

			if (Panel.TopLeftCornerControl != null)
			{
				Panel.TopLeftCornerControl.InvalidateMeasure();
				// The corner is measured again, now limited to the shared column width.
				Panel.TopLeftCornerControl.Measure(new Size(Panel.SharedSizeColumn.Width.Value, availableSize.Height));
			}

			// When the shared column is narrower than the estimated rowsWidth, the headers are
			// measured again with the width that was freed.
			if (Panel.SharedSizeColumn.Width.Value < rowsWidth)
			{
				columnsAreaSize.Width = availableSize.Width - Panel.SharedSizeColumn.Width.Value;
				ColumnsHeaderPanel.InvalidateMeasure();
				ColumnsHeaderPanel.Measure(columnsAreaSize);
			}
		}
	}
}
