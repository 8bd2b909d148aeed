/*
 * Lays out a pivot grid's view as four regions: a top-left corner control, a column header panel
 * to its right, a rows header panel beneath it, and a data rows panel in the remaining area.
 * Optional hidden-row and hidden-column chooser controls are placed over the start of the headers.
 * InitView attaches the three panels to Panel as children. Measure calls MeasureInternal again and
 * again until the rows header width and column header height stop changing.
 * EstimateSharedColumnWidth then sets the shared size column width, which Measure and Arrange both
 * use as the width of the left column.
 */
namespace Infragistics.Controls.Grids
{
    public class RowsView : View
    {
        public RowsView()
        {
        }

        public override void InitView()
        {
            // Without a host panel there is nothing to attach the sub-panels to, so base
            // initialization is skipped as well.
            if (this.Panel == null)
            {
                return;
            }
            base.InitView();
            // The Contains check keeps a panel from being added twice when InitView runs again,
            // and ReleaseAll runs on a panel only on the call that attaches it.
            if (this.ColumnsHeaderPanel != null && !this.Panel.Children.Contains(this.ColumnsHeaderPanel))
            {
                Infragistics.RecyclingManager.Manager.ReleaseAll(this.ColumnsHeaderPanel);
                this.Panel.Children.Add(this.ColumnsHeaderPanel);
            }
            if (this.RowsHeaderPanel != null && !this.Panel.Children.Contains(this.RowsHeaderPanel))
            {
                Infragistics.RecyclingManager.Manager.ReleaseAll(this.RowsHeaderPanel);
                this.Panel.Children.Add(this.RowsHeaderPanel);
            }
            if (this.DataRowsPanel != null && !this.Panel.Children.Contains(this.DataRowsPanel))
            {
                Infragistics.RecyclingManager.Manager.ReleaseAll(this.DataRowsPanel);
                this.Panel.Children.Add(this.DataRowsPanel);
            }
        }

        /// <summary>
        /// The shared size column width is the left column, and the taller of the corner control
        /// and column header is the top row. Right and lower regions are capped by the space left
        /// in finalSize. Example: finalSize 500x300, shared width 120, header height 40, column
        /// header desired width 300 and data rows desired width 450 give a width of min(380, 450) =
        /// 380. With rows header desired height 180 and data rows 200, the lower height is min(260,
        /// 200) = 200.
        /// </summary>
        protected internal override System.Windows.Size Arrange(System.Windows.Size finalSize)
        {
            base.Arrange(finalSize);
            double sharedWidth = this.Panel.SharedSizeColumn.Width.Value;
            double headerHeight = System.Math.Max(this.GetTopLeftCornerControlHeight(), this.ColumnsHeaderPanel.DesiredSize.Height);
            if (this.Panel.TopLeftCornerControl != null)
            {
                this.Panel.TopLeftCornerControl.Arrange(new System.Windows.Rect(0.0, 0.0, sharedWidth, headerHeight));
            }
            System.Windows.Point location = new System.Windows.Point(0.0, 0.0);
            System.Windows.Size size = new System.Windows.Size(0.0, 0.0);
            location.X = sharedWidth;
            location.Y = 0.0;
            // If the shared column is already wider than finalSize, the right-hand regions
            // collapse to zero width.
            size.Width = ((sharedWidth > finalSize.Width) ? 0.0 : System.Math.Min(finalSize.Width - sharedWidth, System.Math.Max(this.ColumnsHeaderPanel.DesiredSize.Width, this.DataRowsPanel.DesiredSize.Width)));
            size.Height = headerHeight;
            double columnChooserWidth;
            if (this.ColumnChooser != null)
            {
                if ((((System.Collections.ObjectModel.Collection<PivotDataColumn>)base.GridLayout.HiddenColumns).Count > 0) && base.Grid.HiddenAxisSettings.AllowColumnChooser)
                {
                    // A NaN Width falls back to 3 units; the chooser sits at the left edge of the
                    // column header, overlapping it, at the full header row height.
                    columnChooserWidth = (double.IsNaN((double)this.ColumnChooser.Width) ? 3.0 : this.ColumnChooser.Width);
                    this.ColumnChooser.Arrange(new System.Windows.Rect
                    {
                        X = location.X,
                        Y = location.Y,
                        Width = columnChooserWidth,
                        Height = size.Height
                    });
                }
                else
                {
                    // With no hidden columns, or with the chooser disallowed, it is still
                    // arranged, but off-screen with zero size.
                    this.ColumnChooser.Arrange(new System.Windows.Rect(-1000.0, -1000.0, 0.0, 0.0));
                }
            }
            if ((size.Width >= 0.0) && (size.Height >= 0.0))
            {
                this.ColumnsHeaderPanel.Arrange(new System.Windows.Rect(location, size));
            }
            location.Y = headerHeight;
            location.X = sharedWidth;
            size.Width = ((sharedWidth > finalSize.Width) ? 0.0 : System.Math.Min(finalSize.Width - sharedWidth, System.Math.Max(this.ColumnsHeaderPanel.DesiredSize.Width, this.DataRowsPanel.DesiredSize.Width)));
            // Height collapses to zero when the header row alone is taller than finalSize.
            size.Height = ((location.Y > finalSize.Height) ? 0.0 : System.Math.Min(finalSize.Height - location.Y, System.Math.Max(this.RowsHeaderPanel.DesiredSize.Height, this.DataRowsPanel.DesiredSize.Height)));
            if ((size.Width >= 0.0) && (size.Height >= 0.0))
            {
                this.DataRowsPanel.Arrange(new System.Windows.Rect(location, size));
            }
            // The rows header fills the left column under the corner and gets the same height as
            // the data rows region.
            location.X = 0.0;
            location.Y = headerHeight;
            size.Width = sharedWidth;
            size.Height = ((location.Y > finalSize.Height) ? 0.0 : System.Math.Min(finalSize.Height - location.Y, System.Math.Max(this.RowsHeaderPanel.DesiredSize.Height, this.DataRowsPanel.DesiredSize.Height)));
            { double rowChooserHeight;
            if (this.RowChooser != null)
            {
                if ((((System.Collections.ObjectModel.Collection<PivotDataRow>)base.GridLayout.HiddenRows).Count > 0) && base.Grid.HiddenAxisSettings.AllowRowChooser)
                {
                    // The row chooser mirrors the column chooser: it takes the full shared width,
                    // a NaN Height falls back to 3 units, and it sits at the rows header's
                    // top-left corner.
                    rowChooserHeight = (double.IsNaN((double)this.RowChooser.Height) ? 3.0 : this.RowChooser.Height);
                    this.RowChooser.Arrange(new System.Windows.Rect
                    {
                        X = location.X,
                        Y = location.Y,
                        Width = size.Width,
                        Height = rowChooserHeight
                    });
                }
                else
                {
                    this.RowChooser.Arrange(new System.Windows.Rect(-1000.0, -1000.0, 0.0, 0.0));
                }
            }
            if ((size.Width >= 0.0) && (size.Height >= 0.0))
            {
                this.RowsHeaderPanel.Arrange(new System.Windows.Rect(location, size));
            }
            // finalSize is returned unchanged, however much room the regions used.
            return finalSize; }
        }

        /// <summary>
        /// Passes repeat until one leaves _isMeasureValid true, which happens when the rows header
        /// width and column header height match their values from the start of that pass. The flag
        /// is then reset to false so the next Measure call runs at least one pass.
        /// </summary>
        protected internal override System.Windows.Size Measure(System.Windows.Size availableSize)
        {
            base.Measure(availableSize);
            while (!this._isMeasureValid)
            {
                this._isMeasureValid = true;
                this.MeasureInternal(availableSize);
            }
            this._isMeasureValid = false;
            // The shared column plus the wider of header and data content, capped by the available
            // width. Example: 120 + max(300, 450) = 570 against 500 available gives 500. Height is
            // built the same way from the header row and the taller of rows header and data
            // content.
            double width = this.Panel.SharedSizeColumn.Width.Value + System.Math.Max(this.ColumnsHeaderPanel.DesiredSize.Width, this.DataRowsPanel.DesiredSize.Width);
            if (width > availableSize.Width)
            {
                width = availableSize.Width;
            }
            double height = System.Math.Max(this.GetTopLeftCornerControlHeight(), this.ColumnsHeaderPanel.DesiredSize.Height) + System.Math.Max(this.RowsHeaderPanel.DesiredSize.Height, this.DataRowsPanel.DesiredSize.Height);
            if (height > availableSize.Height)
            {
                height = availableSize.Height;
            }
            return new System.Windows.Size(width, height);
        }

        /// <summary>
        /// Measures data rows, rows header and column header in that order, each given the
        /// available size minus the space of the other header. It then compares the new rows header
        /// width and column header height with their values from before this pass; any change marks
        /// the measure invalid so Measure loops again.
        /// </summary>
        private void MeasureInternal(System.Windows.Size availableSize)
        {
            this.DataRowsPanel.InvalidateMeasure();
            this.ColumnsHeaderPanel.InvalidateMeasure();
            this.RowsHeaderPanel.InvalidateMeasure();
            bool hasColumnWidthSet = false;
            // Records whether any column for the row panel has IsColumnWidthSetFrom; only this
            // flag feeds the minimum-width rule below.
            System.Collections.Generic.IEnumerator<PivotHeaderColumn> enumerator = ((System.Collections.Generic.IEnumerable<PivotHeaderColumn>)base.GridLayout.PrivateColumnsForRowPanel).GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    PivotHeaderColumn column = enumerator.Current;
                    if (column.IsColumnWidthSetFrom)
                    {
                        hasColumnWidthSet = true;
                    }
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
            // This is the rows header width from the previous pass, since this pass has not
            // re-measured the panel yet.
            System.Windows.Size size = this.RowsHeaderPanel.DesiredSize;
            double rowsHeaderWidth = size.Width;
            // MinEmptyRowsHeaderWidth acts as a floor when there is no data source or no rows, or
            // when compact layout is off and no column width is set.
            if ((!base.Grid.AllowCompactLayout && !hasColumnWidthSet) || ((base.Grid.DataSource == null) || (((System.Collections.ObjectModel.Collection<Infragistics.Olap.IAreaItemViewModel>)base.Grid.DataSource.Rows).Count == 0)))
            {
                rowsHeaderWidth = System.Math.Max(rowsHeaderWidth, this.Grid.MinEmptyRowsHeaderWidth);
            }
            if (this.Panel.TopLeftCornerControl != null)
            {
                this.Panel.TopLeftCornerControl.Measure(new System.Windows.Size(rowsHeaderWidth, availableSize.Height));
            }
            System.Windows.Size rowsHeaderSize = availableSize;
            System.Windows.Size columnsHeaderSize = availableSize;
            System.Windows.Size dataRowsSize = availableSize;
            System.Windows.Size size2 = this.ColumnsHeaderPanel.DesiredSize;
            double oldColumnsHeaderHeight = size2.Height;
            System.Windows.Size size3 = this.RowsHeaderPanel.DesiredSize;
            double oldRowsHeaderWidth = size3.Width;
            double availableWidth = availableSize.Width;
            double availableHeight = availableSize.Height;
            // Infinite available sizes stay infinite; only finite ones are reduced by the header
            // row height and the rows header width.
            if (!double.IsPositiveInfinity(availableSize.Height))
            {
                availableHeight = availableSize.Height - System.Math.Max(this.GetTopLeftCornerControlHeight(), this.ColumnsHeaderPanel.DesiredSize.Height);
            }
            if (!double.IsPositiveInfinity(availableSize.Width))
            {
                availableWidth = availableSize.Width - rowsHeaderWidth;
            }
            // If either remaining dimension is negative, both are zeroed, so the data rows panel
            // is measured at 0x0.
            if ((availableHeight < 0.0) || (availableWidth < 0.0))
            {
                availableHeight = 0.0;
                availableWidth = 0.0;
            }
            dataRowsSize.Height = availableHeight;
            dataRowsSize.Width = availableWidth;
            this.DataRowsPanel.InvalidateMeasure();
            this.DataRowsPanel.Measure(dataRowsSize);
            availableHeight = availableSize.Height;
            if (!double.IsPositiveInfinity(availableSize.Height))
            {
                availableHeight = availableSize.Height - System.Math.Max(this.GetTopLeftCornerControlHeight(), this.ColumnsHeaderPanel.DesiredSize.Height);
                double rowChooserHeight;
                // The row chooser is measured only when the available height is finite and at
                // least one row is hidden. Its width comes from rowsHeaderSize, which still equals
                // the full availableSize here.
                if (((System.Collections.ObjectModel.Collection<PivotDataRow>)base.GridLayout.HiddenRows).Count > 0 && this.RowChooser != null)
                {
                    if (base.Grid.HiddenAxisSettings.HiddenRowChooserStyle != null)
                    {
                        this.RowChooser.Style = base.Grid.HiddenAxisSettings.HiddenRowChooserStyle;
                    }
                    rowChooserHeight = (double.IsNaN((double)this.RowChooser.Height) ? 3.0 : this.RowChooser.Height);
                    this.RowChooser.Measure(new System.Windows.Size(rowsHeaderSize.Width, rowChooserHeight));
                }
            }
            if (availableHeight < 0.0)
            {
                availableHeight = 0.0;
            }
            // The rows header gets the full available width but only the height below the header
            // row.
            rowsHeaderSize.Height = availableHeight;
            this.RowsHeaderPanel.InvalidateMeasure();
            this.RowsHeaderPanel.Measure(rowsHeaderSize);
            availableWidth = availableSize.Width;
            if (!double.IsPositiveInfinity(availableSize.Width))
            {
                availableWidth = availableSize.Width - rowsHeaderWidth;
                double columnChooserWidth;
                // Same pattern for the column chooser; columnsHeaderSize.Height is still the full
                // available height at this point.
                if (((System.Collections.ObjectModel.Collection<PivotDataColumn>)base.GridLayout.HiddenColumns).Count > 0 && this.ColumnChooser != null)
                {
                    if (base.Grid.HiddenAxisSettings.HiddenColumnChooserStyle != null)
                    {
                        this.ColumnChooser.Style = base.Grid.HiddenAxisSettings.HiddenColumnChooserStyle;
                    }
                    columnChooserWidth = (double.IsNaN((double)this.ColumnChooser.Width) ? 3.0 : this.ColumnChooser.Width);
                
                    
                    this.ColumnChooser.Measure(new System.Windows.Size(columnChooserWidth, columnsHeaderSize.Height));
                }
            }
            if (availableWidth < 0.0)
            {
                availableWidth = 0.0;
            }
            // The column header gets the width to the right of the rows header and the full
            // available height.
            columnsHeaderSize.Width = availableWidth;
            this.ColumnsHeaderPanel.InvalidateMeasure();
            this.ColumnsHeaderPanel.Measure(columnsHeaderSize);
            // A change in either header's size changes the space given to the other panels, so the
            // measure is marked invalid. When a corner control exists the pass ends here, and the
            // shared width is not estimated until a pass is stable.
            if ((oldRowsHeaderWidth != this.RowsHeaderPanel.DesiredSize.Width) || (oldColumnsHeaderHeight != this.ColumnsHeaderPanel.DesiredSize.Height))
            {
                this._isMeasureValid = false;
                if (this.Panel.TopLeftCornerControl != null)
                {
                    this.Panel.TopLeftCornerControl.InvalidateMeasure();
                    return;
                }
            }
            // Reached on a stable pass, or on an unstable one when there is no corner control.
            this.EstimateSharedColumnWidth(availableSize.Width);
            if (this.Panel.TopLeftCornerControl != null)
            {
                double cornerHeight = System.Math.Max(this.GetTopLeftCornerControlHeight(), this.ColumnsHeaderPanel.DesiredSize.Height);
                this.Panel.TopLeftCornerControl.InvalidateMeasure();
                // The corner is measured again at the final shared width and header row height,
                // replacing its earlier measure at the provisional rowsHeaderWidth.
                this.Panel.TopLeftCornerControl.Measure(new System.Windows.Size(this.Panel.SharedSizeColumn.Width.Value, cornerHeight));
            }
        }

        /// <summary>
        /// With no data, the rows header width is raised to at least MinEmptyRowsHeaderWidth.
        /// Compact layout takes the rows header width as it is. Otherwise the floored width is also
        /// capped at avaiableWidth. Example: rows header 80, minimum 150 and available 600 give
        /// 150; with 100 available it gives 100.
        /// </summary>
        protected override void EstimateSharedColumnWidth(double avaiableWidth)
        {
            if (((base.Grid.DataSource == null) || (((System.Collections.ObjectModel.Collection<Infragistics.Olap.IAreaItemViewModel>)base.Grid.DataSource.Rows).Count == 0)))
            {
                this.Panel.SharedSizeColumn.Width = new System.Windows.GridLength(System.Math.Max(this.RowsHeaderPanel.DesiredSize.Width, this.Grid.MinEmptyRowsHeaderWidth));
                return;
            }
            if (base.Grid.AllowCompactLayout)
            {
                this.Panel.SharedSizeColumn.Width = new System.Windows.GridLength(this.RowsHeaderPanel.DesiredSize.Width);
                return;
            }
            this.Panel.SharedSizeColumn.Width = new System.Windows.GridLength(System.Math.Min(avaiableWidth, System.Math.Max(this.RowsHeaderPanel.DesiredSize.Width, this.Grid.MinEmptyRowsHeaderWidth)));
        }

        /// <summary>
        /// Recycling factory for data rows; the type reported by DataRowRecyclingElementType
        /// matches the instances created here.
        /// </summary>
        protected internal override PivotCellsPanel DataRowCreateInstanceOfRecyclingElement()
        {
            return new PivotDataCellsPanel();
        }
        
        protected internal override System.Type DataRowRecyclingElementType()
        {
            return typeof(PivotDataCellsPanel);
        }
    }
}
