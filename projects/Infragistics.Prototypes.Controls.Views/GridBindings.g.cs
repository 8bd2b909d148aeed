using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Controls;
using Infragistics.Controls.Grids;
using System;
using System.Windows;
using Infragistics.Prototypes.Model.Views;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Models.Presentation;

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute(@"Infragistics.Models.Data.Language", @"1.0.0.0")]
    public static class GridBindings
    {
        public static readonly DataType DataTypeInstance = new DataType(typeof(GridBindings).Namespace, typeof(GridBindings).Name, DataTypeKind.Class, typeof(GridBindings), typeof(DataObject), null, DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);

        // Data binding content
        private static DataBindingGroup<Grid, CustomXamGrid> _gridContent;
        public static DataBindingGroup<Grid, CustomXamGrid> GridContent
        {
            get
            {
                if (null == _gridContent)
                {
                    _gridContent = new DataBindingGroup<Grid, CustomXamGrid>(
                        // Bindings
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return e.RegisterDependency(o, @"Style").Style; },
                            (CustomXamGrid o) => { return o.Style; },
                            (CustomXamGrid o, DataEvaluation e, System.Windows.Style v) => { e.RegisterBoundProperty(o, null, @"Style").Style = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return e.RegisterDependency(o, @"PageSize").PageSize; },
                            (CustomXamGrid o) => { return o.PagerSettings.PageSize; },
                            (CustomXamGrid o, DataEvaluation e, int v) => { e.RegisterBoundProperty(e.RegisterBoundProperty(o, null, @"PagerSettings").PagerSettings, null, @"PageSize").PageSize = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return GetRowHeight(e.RegisterDependency(o, @"RowHeight").RowHeight); },
                            (CustomXamGrid o) => { return o.RowHeight; },
                            (CustomXamGrid o, DataEvaluation e, Infragistics.Controls.Grids.RowHeight v) => { e.RegisterBoundProperty(o, null, @"RowHeight").RowHeight = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, @"Opacity").Opacity, e.RegisterDependency(o, @"IsVisible").IsVisible, e); },
                            (CustomXamGrid o) => { return o.Opacity; },
                            (CustomXamGrid o, DataEvaluation e, double v) => { e.RegisterBoundProperty(o, null, @"Opacity").Opacity = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return BindingsHelper.CalculateControlVisibility(e.RegisterDependency(o, @"IsVisible").IsVisible, e); },
                            (CustomXamGrid o) => { return o.Visibility; },
                            (CustomXamGrid o, DataEvaluation e, Visibility v) => { e.RegisterBoundProperty(o, null, @"Visibility").Visibility = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return IsAlternateRowsEnabled(e.RegisterDependency(o, @"AlternateRowColor").AlternateRowColor); },
                            (CustomXamGrid o) => { return o.IsAlternateRowsEnabled; },
                            (CustomXamGrid o, DataEvaluation e, bool v) => { e.RegisterBoundProperty(o, null, @"IsAlternateRowsEnabled").IsAlternateRowsEnabled = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return e.RegisterDependency(o, @"AlternateRowColor").AlternateRowColor; },
                            (CustomXamGrid o) => { return o.AlternateRowColor; },
                            (CustomXamGrid o, DataEvaluation e, System.Windows.Media.Brush v) => { e.RegisterBoundProperty(o, null, @"AlternateRowColor").AlternateRowColor = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return GetCellBorderThickness(e.RegisterDependency(o, @"VerticalGridLinesVisible").VerticalGridLinesVisible, e.RegisterDependency(o, @"HorizontalGridLinesVisible").HorizontalGridLinesVisible); },
                            (CustomXamGrid o) => { return o.CellBorderThickness; },
                            (CustomXamGrid o, DataEvaluation e, System.Windows.Thickness v) => { e.RegisterBoundProperty(o, null, @"CellBorderThickness").CellBorderThickness = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return e.RegisterDependency(o, @"IsHeaderVisible").IsHeaderVisible; },
                            (CustomXamGrid o) => { return o.HeaderVisibility; },
                            (CustomXamGrid o, DataEvaluation e, Visibility v) => { e.RegisterBoundProperty(o, null, @"HeaderVisibility").HeaderVisibility = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return e.RegisterDependency(o, @"HeaderBackground").HeaderBackground; },
                            (CustomXamGrid o) => { return o.HeaderBackground; },
                            (CustomXamGrid o, DataEvaluation e, System.Windows.Media.Brush v) => { e.RegisterBoundProperty(o, null, @"HeaderBackground").HeaderBackground = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return e.RegisterDependency(o, @"HeaderForeground").HeaderForeground; },
                            (CustomXamGrid o) => { return o.HeaderForeground; },
                            (CustomXamGrid o, DataEvaluation e, System.Windows.Media.Brush v) => { e.RegisterBoundProperty(o, null, @"HeaderForeground").HeaderForeground = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return e.RegisterDependency(o, @"HeaderFontSize").HeaderFontSize; },
                            (CustomXamGrid o) => { return o.HeaderFontSize; },
                            (CustomXamGrid o, DataEvaluation e, double v) => { e.RegisterBoundProperty(o, null, @"HeaderFontSize").HeaderFontSize = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return e.RegisterDependency(o, @"HeaderFontFamily").HeaderFontFamily; },
                            (CustomXamGrid o) => { return o.HeaderFontFamily; },
                            (CustomXamGrid o, DataEvaluation e, System.Windows.Media.FontFamily v) => { e.RegisterBoundProperty(o, null, @"HeaderFontFamily").HeaderFontFamily = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return e.RegisterDependency(o, @"HeaderFontStyle").HeaderFontStyle; },
                            (CustomXamGrid o) => { return o.HeaderFontWeight; },
                            (CustomXamGrid o, DataEvaluation e, System.Windows.FontWeight v) => { e.RegisterBoundProperty(o, null, @"HeaderFontWeight").HeaderFontWeight = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return e.RegisterDependency(o, @"HeaderFontStyle").HeaderFontStyle; },
                            (CustomXamGrid o) => { return o.HeaderFontStyle; },
                            (CustomXamGrid o, DataEvaluation e, System.Windows.FontStyle v) => { e.RegisterBoundProperty(o, null, @"HeaderFontStyle").HeaderFontStyle = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return e.RegisterDependency(o, @"FontSize").FontSize; },
                            (CustomXamGrid o) => { return o.FontSize; },
                            (CustomXamGrid o, DataEvaluation e, double v) => { e.RegisterBoundProperty(o, null, @"FontSize").FontSize = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return e.RegisterDependency(o, @"FontFamily").FontFamily; },
                            (CustomXamGrid o) => { return o.FontFamily; },
                            (CustomXamGrid o, DataEvaluation e, System.Windows.Media.FontFamily v) => { e.RegisterBoundProperty(o, null, @"FontFamily").FontFamily = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return e.RegisterDependency(o, @"FontStyle").FontStyle; },
                            (CustomXamGrid o) => { return o.FontWeight; },
                            (CustomXamGrid o, DataEvaluation e, System.Windows.FontWeight v) => { e.RegisterBoundProperty(o, null, @"FontWeight").FontWeight = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return e.RegisterDependency(o, @"Foreground").Foreground; },
                            (CustomXamGrid o) => { return o.Foreground; },
                            (CustomXamGrid o, DataEvaluation e, System.Windows.Media.Brush v) => { e.RegisterBoundProperty(o, null, @"Foreground").Foreground = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return e.RegisterDependency(o, @"FontStyle").FontStyle; },
                            (CustomXamGrid o) => { return o.FontStyle; },
                            (CustomXamGrid o, DataEvaluation e, System.Windows.FontStyle v) => { e.RegisterBoundProperty(o, null, @"FontStyle").FontStyle = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return e.RegisterDependency(o, @"Background").Background; },
                            (CustomXamGrid o) => { return o.Background; },
                            (CustomXamGrid o, DataEvaluation e, System.Windows.Media.Brush v) => { e.RegisterBoundProperty(o, null, @"Background").Background = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return e.RegisterDependency(o, @"BorderThickness").BorderThickness; },
                            (CustomXamGrid o) => { return o.BorderThickness; },
                            (CustomXamGrid o, DataEvaluation e, System.Windows.Thickness v) => { e.RegisterBoundProperty(o, null, @"BorderThickness").BorderThickness = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return e.RegisterDependency(o, @"BorderColor").BorderColor; },
                            (CustomXamGrid o) => { return o.BorderBrush; },
                            (CustomXamGrid o, DataEvaluation e, System.Windows.Media.Brush v) => { e.RegisterBoundProperty(o, null, @"BorderBrush").BorderBrush = v; }),
                        DataBindingDefinition.SourceItems(
                            (Grid o, DataEvaluation e) => { return e.RegisterDependency(o, @"Columns").Columns; },
                            (CustomXamGrid o, DataEvaluation e) => { return e.RegisterBoundProperty(e.RegisterDependency(o, @"Columns"), null, @"Columns").Columns; },
                            DataConverterCatalog.GetConverterInstance(typeof(RenderColumnConverter)),
                            new DataBindingDefinition[]
                            {
                                // Column bindings
                                DataBindingDefinition.SourceToTarget(
                                    null, null,
                                    (GridColumn o, DataEvaluation e) => { return GetHeader(e.RegisterDependency(o, @"Header").Header); },
                                    (Column o) => { return o.HeaderText; },
                                    (Column o, DataEvaluation e, string v) => { e.RegisterBoundProperty(o, null, @"HeaderText").HeaderText = v; }),
                                DataBindingDefinition.SourceToTarget(
                                    null, null,
                                    (GridColumn o, DataEvaluation e) => { return GetColumnKey(e.RegisterDependency(o, @"ColumnId").ColumnId); },
                                    (Column o) => { return o.Key; },
                                    (Column o, DataEvaluation e, string v) => { e.RegisterBoundProperty(o, null, @"Key").Key = v; }),
                                DataBindingDefinition.SourceToTarget(
                                    null, null,
                                    (GridColumn o, DataEvaluation e) => { return e.RegisterDependency(o, @"IsVisible").IsVisible; },
                                    (Column o) => { return o.Visibility; },
                                    (Column o, DataEvaluation e, Visibility v) => { e.RegisterBoundProperty(o, null, @"Visibility").Visibility = v; }),
                                DataBindingDefinition.SourceToTarget(
                                    null, null,
                                    (GridColumn o, DataEvaluation e) => { return GetGridComparer(); },
                                    (Column o) => { return o.SortComparer; },
                                    (Column o, DataEvaluation e, object v) => { e.RegisterBoundProperty(o, null, @"SortComparer").SortComparer = v; }),
                            }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (Grid o, DataEvaluation e) => { return e.RegisterDependency(o, @"HeaderRow").HeaderRow; },
                            (CustomXamGrid o) => { return o.CustomHeaderRow; },
                            (CustomXamGrid o, DataEvaluation e, RowData v) => { e.RegisterBoundProperty(o, null, @"CustomHeaderRow").CustomHeaderRow = v; },
                            DataConverterCatalog.GetConverterInstance(typeof(DeferRenderConverter))), 
                        DataBindingDefinition.SourceItems(
                            (Grid o, DataEvaluation e) => { return e.RegisterDependency(o, @"Rows").Rows; },
                            (CustomXamGrid o, DataEvaluation e) => { return e.RegisterBoundProperty(e.RegisterDependency(o, @"Items"), null, @"Items").Items; },
                            DataConverterCatalog.GetConverterInstance(typeof(DeferRenderConverter))));
                }

                return _gridContent;
            }
        }
        private const string TextColumnKey = @"TextColumnKey";
        private const string DateColumnKey = @"DateColumnKey";
        private const string ImageColumnKey = @"ImageColumnKey";

        // Data binding content
        private static DataBindingGroup<GridHeaderRow, RowData> _headerRowContent;
        public static DataBindingGroup<GridHeaderRow, RowData> HeaderRowContent
        {
            get
            {
                if (null == _headerRowContent)
                {
                    _headerRowContent = new DataBindingGroup<GridHeaderRow, RowData>(
                        // Bindings
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (GridHeaderRow o, DataEvaluation e) => { return o; },
                            (RowData o) => { return o.Model; },
                            (RowData o, DataEvaluation e, GridRow v) => { e.RegisterBoundProperty(o, null, @"Model").Model = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (GridHeaderRow o, DataEvaluation e) => { return BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, @"Opacity").Opacity, e.RegisterDependency(o, @"IsVisible").IsVisible, e); },
                            (RowData o) => { return o.Opacity; },
                            (RowData o, DataEvaluation e, double v) => { e.RegisterBoundProperty(o, null, @"Opacity").Opacity = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (GridHeaderRow o, DataEvaluation e) => { return e.RegisterDependency(o, @"IsVisible").IsVisible; },
                            (RowData o) => { return o.Visibility; },
                            (RowData o, DataEvaluation e, Visibility v) => { e.RegisterBoundProperty(o, null, @"Visibility").Visibility = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (GridHeaderRow o, DataEvaluation e) => { return e.RegisterDependency(o, @"Height").Height; },
                            (RowData o) => { return o.RowHeight; },
                            (RowData o, DataEvaluation e, double v) => { e.RegisterBoundProperty(o, null, @"RowHeight").RowHeight = v; }),
                        DataBindingDefinition.SourceItems(
                            (GridHeaderRow o, DataEvaluation e) => { return e.RegisterDependency(o, @"Cells").Cells; },
                            (RowData o, DataEvaluation e) => { return e.RegisterBoundProperty(e.RegisterDependency(o, @"Cells"), null, @"Cells").Cells; },
                            DataConverterCatalog.GetConverterInstance(typeof(DeferRenderConverter))));
                }

                return _headerRowContent;
            }
        }

        // Render content
        private static System.Threading.Tasks.Task<System.Windows.UIElement> GridHeaderRowToVisual(DataObject model, object visual, IRenderContext context)
        {
            GridRow row = (GridRow)model;

            if (null == row.Grid)
            {
                return NoVisual();
            }

            CustomXamGrid grid = (CustomXamGrid)context.ToUIElement(row.Grid);
            if (null == grid)
            {
                return NoVisual();
            }
            
            // The HeaderRow is instantiated when the XamGrid is rendered. We must wait
            // for the XamGrid to fully load before trying to access the HeaderRow
            // instance.
            return grid.GetOnLoadTask().ContinueWith<System.Windows.UIElement>(
                t =>
                {
                    if (!(t.IsCompleted))
                    {
                        // The XamGrid hasn't finished loading, so we can't check for HeaderRow instantiation.
                        // Return null because a task return value is expected.
                        return null;
                    }

                    // If the header is visible but its control hasn't been created yet, we call the
                    // XamGrid.ForceGridUpdate method so that the HeaderRow control gets instantiated.
                    if ((null == grid.HeaderRow.Control) && (row.Grid.IsHeaderVisible))
                    {
                        grid.ForceGridUpdate();
                    }

                    return grid.HeaderRow.Control;
                }
                , System.Threading.Tasks.TaskContinuationOptions.ExecuteSynchronously);
        }

        // Data binding content
        private static DataBindingGroup<GridHeaderCell, CellData> _headerCellContent;
        public static DataBindingGroup<GridHeaderCell, CellData> HeaderCellContent
        {
            get
            {
                if (null == _headerCellContent)
                {
                    _headerCellContent = new DataBindingGroup<GridHeaderCell, CellData>(
                        // Bindings
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (GridHeaderCell o, DataEvaluation e) => { return o; },
                            (CellData o) => { return o.Model; },
                            (CellData o, DataEvaluation e, GridCell v) => { e.RegisterBoundProperty(o, null, @"Model").Model = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (GridHeaderCell o, DataEvaluation e) => { return BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, @"Opacity").Opacity, e.RegisterDependency(o, @"IsVisible").IsVisible, e); },
                            (CellData o) => { return o.Opacity; },
                            (CellData o, DataEvaluation e, double v) => { e.RegisterBoundProperty(o, null, @"Opacity").Opacity = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (GridHeaderCell o, DataEvaluation e) => { return e.RegisterDependency(o, @"IsVisible").IsVisible; },
                            (CellData o) => { return o.Visibility; },
                            (CellData o, DataEvaluation e, Visibility v) => { e.RegisterBoundProperty(o, null, @"Visibility").Visibility = v; }));
                }

                return _headerCellContent;
            }
        }

        // Data binding content
        private static DataBindingGroup<GridRow, RowData> _rowContent;
        public static DataBindingGroup<GridRow, RowData> RowContent
        {
            get
            {
                if (null == _rowContent)
                {
                    _rowContent = new DataBindingGroup<GridRow, RowData>(
                        // Bindings
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (GridRow o, DataEvaluation e) => { return o; },
                            (RowData o) => { return o.Model; },
                            (RowData o, DataEvaluation e, GridRow v) => { e.RegisterBoundProperty(o, null, @"Model").Model = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (GridRow o, DataEvaluation e) => { return BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, @"Opacity").Opacity, e.RegisterDependency(o, @"IsVisible").IsVisible, e); },
                            (RowData o) => { return o.Opacity; },
                            (RowData o, DataEvaluation e, double v) => { e.RegisterBoundProperty(o, null, @"Opacity").Opacity = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (GridRow o, DataEvaluation e) => { return e.RegisterDependency(o, @"IsVisible").IsVisible; },
                            (RowData o) => { return o.Visibility; },
                            (RowData o, DataEvaluation e, Visibility v) => { e.RegisterBoundProperty(o, null, @"Visibility").Visibility = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (GridRow o, DataEvaluation e) => { return e.RegisterDependency(o, @"Height").Height; },
                            (RowData o) => { return o.RowHeight; },
                            (RowData o, DataEvaluation e, double v) => { e.RegisterBoundProperty(o, null, @"RowHeight").RowHeight = v; }),
                        DataBindingDefinition.SourceItems(
                            (GridRow o, DataEvaluation e) => { return e.RegisterDependency(o, @"Cells").Cells; },
                            (RowData o, DataEvaluation e) => { return e.RegisterBoundProperty(e.RegisterDependency(o, @"Cells"), null, @"Cells").Cells; },
                            DataConverterCatalog.GetConverterInstance(typeof(DeferRenderConverter))));
                }

                return _rowContent;
            }
        }

        // Render content
        private static System.Threading.Tasks.Task<System.Windows.UIElement> GridRowToVisual(DataObject model, object visual, IRenderContext context)
        {
            GridRow row = (GridRow)model;

            if (null == row.Grid)
            {
                return NoVisual();
            }

            CustomXamGrid grid = (CustomXamGrid)context.ToUIElement(row.Grid);
            if (null == grid)
            {
                return NoVisual();
            }
            
            // Rows are programmatically instantiated in the XamGrid once the 
            // grid actually gets rendered. We must escape out to our current
            // message processing loop and wait for the XamGrid to fully 
            // instantiate itself before we try to access any Rows.
            return grid.GetOnLoadTask().ContinueWith<System.Windows.UIElement>(
                t =>
                {
                    if (!(t.IsCompleted))
                    {
                        // The XamGrid hasn't finished loading, so we can't check for row instantiation.
                        // Return null because a task return value is expected.
                        return null;
                    }

                    if ((row.Index == -1) || (row.Index >= grid.Rows.Count))
                    {
                        return null;
                    }

                    Infragistics.Controls.Grids.Row infRow = grid.Rows[row.Index];
                    if (null == infRow.Control)
                    {
                        grid.ForceGridUpdate();
                    }

                    return infRow.Control;
                }
                , System.Threading.Tasks.TaskContinuationOptions.ExecuteSynchronously);
        }

        // Data binding content
        private static DataBindingGroup<GridCell, CellData> _cellContent;
        public static DataBindingGroup<GridCell, CellData> CellContent
        {
            get
            {
                if (null == _cellContent)
                {
                    _cellContent = new DataBindingGroup<GridCell, CellData>(
                        // Bindings
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (GridCell o, DataEvaluation e) => { return o; },
                            (CellData o) => { return o.Model; },
                            (CellData o, DataEvaluation e, GridCell v) => { e.RegisterBoundProperty(o, null, @"Model").Model = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (GridCell o, DataEvaluation e) => { return BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, @"Opacity").Opacity, e.RegisterDependency(o, @"IsVisible").IsVisible, e); },
                            (CellData o) => { return o.Opacity; },
                            (CellData o, DataEvaluation e, double v) => { e.RegisterBoundProperty(o, null, @"Opacity").Opacity = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (GridCell o, DataEvaluation e) => { return e.RegisterDependency(o, @"Value").Value; },
                            (CellData o) => { return o.Value; },
                            (CellData o, DataEvaluation e, object v) => { e.RegisterBoundProperty(o, null, @"Value").Value = v; }));
                }

                return _cellContent;
            }
        }


        // Render content
        private static System.Threading.Tasks.Task<System.Windows.UIElement> GridCellToVisual(DataObject model, object visual, IRenderContext context)
        {
            GridCell cell = (GridCell)model;

            if (null == cell.Grid)
            {
                return NoVisual();
            }

            CustomXamGrid grid = (CustomXamGrid)context.ToUIElement(cell.Grid);
            if (null == grid)
            {
                return NoVisual();
            }

            // Rows are programmatically instantiated in the XamGrid once the 
            // grid actually gets rendered. We must escape out to our current
            // message processing loop and wait for the XamGrid to fully 
            // instantiate itself before we try to access any Rows.
            return grid.GetOnLoadTask().ContinueWith<System.Windows.UIElement>(
                t =>
                {
                    if (!(t.IsCompleted))
                    {
                        // The XamGrid hasn't finished loading, so we can't check for cell instantiation.
                        // Return null because a task return value is expected.
                        return null;
                    }

                    GridRow row = cell.Row;
                    GridColumn col = cell.Column;

                    if ((null == row) || (null == col))
                    {
                        return null;
                    }

                    int rowIdx = cell.Row.Index;
                    int cellIdx = cell.Column.Index;

                    if ((rowIdx == -1) || (rowIdx >= grid.Rows.Count) ||
                        (cellIdx == -1) || (cellIdx >= grid.Rows[rowIdx].Cells.Count))
                    {
                        return null;
                    }

                    CellBase cellBase = grid.Rows[rowIdx].Cells[cellIdx];
                    if (null == cellBase.Control)
                    {
                        grid.ForceGridUpdate();
                    }

                    return cellBase.Control;
                }
                , System.Threading.Tasks.TaskContinuationOptions.ExecuteSynchronously);
        }


        private static FilterUIType GetAllowFiltering(Prototypes.Model.Views.Controls.FilterType allowFiltering)
        {
            switch (allowFiltering)
            {
                case Prototypes.Model.Views.Controls.FilterType.None:
                    return Infragistics.Controls.Grids.FilterUIType.None;

                case Prototypes.Model.Views.Controls.FilterType.Top:
                    return Infragistics.Controls.Grids.FilterUIType.FilterRowTop;

                case Prototypes.Model.Views.Controls.FilterType.Bottom:
                    return Infragistics.Controls.Grids.FilterUIType.FilterRowBottom;
                    
                case Prototypes.Model.Views.Controls.FilterType.Menu:
                    return Infragistics.Controls.Grids.FilterUIType.FilterMenu;

                default:
                    throw DataContract.RaiseUnexpectedEnumValue(allowFiltering);
            }
        }
        
        private static ColumnWidth? GetColumnWidth(double width)
        {
            if (double.IsNaN(width))
            {
                return null;
            }

            return new ColumnWidth(width, false);
        }

        private static string GetHeader(string header)
        {
            if (string.IsNullOrEmpty(header))
            {
                return " ";
            }
            return header;
        }

        private static Thickness GetCellBorderThickness(bool verticalGridLinesVisible, bool horizontalGridLinesVisible)
        {
            if (verticalGridLinesVisible && horizontalGridLinesVisible)
            {
                return new Thickness(0.0d, 0.0d, 1.0d, 1.0d);
            }
            else if (verticalGridLinesVisible)
            {
                return new Thickness(0.0d, 0.0d, 1.0d, 0.0d);
            }
            else if (horizontalGridLinesVisible)
            {
                return new Thickness(0.0d, 0.0d, 0.0d, 1.0d);
            }
            else
            {
                return new Thickness(0.0d, 0.0d, 0.0d, 0.0d);
            }
        }

        private static void InitializeGrid(object source, object element, IRenderContext renderContext)
        {
            // We need to disable auto-generating columns so that we can control them via the 
            // Columns collection.
            CustomXamGrid grid = (CustomXamGrid)element;
            grid.AutoGenerateColumns = false;
            grid.Grid = (Prototypes.Model.Views.Controls.Grid)source;
            grid.IsDesignMode = renderContext.IsDesignMode;
        }

        private static string GetColumnKey(string id)
        {
            return @"[" + id + @"]";
        }

        private static RowHeight GetRowHeight(int rowHeight)
        {
            return new RowHeight(System.Convert.ToDouble(rowHeight));
        }

        private static bool IsAlternateRowsEnabled(System.Windows.Media.Color alternateRowColor)
        {
            return (alternateRowColor != System.Windows.Media.Colors.Transparent);
        }

        private static object GetGridComparer()
        {
            return TextColumnSortComparer.Instance;
        }

        private static System.Threading.Tasks.Task<System.Windows.UIElement> NoVisual()
        {
            System.Threading.Tasks.TaskCompletionSource<System.Windows.UIElement> source = new System.Threading.Tasks.TaskCompletionSource<System.Windows.UIElement>();
            source.SetResult(null);
            return source.Task;
        }

        private static System.Threading.Tasks.Task<System.Windows.UIElement> GridHeaderCellToVisual(DataObject model, object visual, IRenderContext context)
        {
            GridCell cell = (GridCell)model;

            if (null == cell.Grid)
            {
                return NoVisual();
            }

            CustomXamGrid grid = (CustomXamGrid)context.ToUIElement(cell.Grid);
            if (null == grid)
            {
                return NoVisual();
            }

            return grid.GetOnLoadTask().ContinueWith<System.Windows.UIElement>(
                t =>
                {
                    if (!(t.IsCompleted))
                    {
                        // The XamGrid hasn't finished loading, so we can't check for cell instantiation.
                        // Return null because a task return value is expected.
                        return null;
                    }

                    if (null == grid.HeaderRow)
                    {
                        return null;
                    }

                    int cellIdx = cell.Column.Index;
                    if ((cellIdx == -1) || (cellIdx >= grid.HeaderRow.Cells.Count))
                    {
                        return null;
                    }

                    CellBase cellBase = grid.HeaderRow.Cells[cellIdx];
                    if ((null == cellBase.Control) && (cell.Grid.IsHeaderVisible))
                    {
                        grid.ForceGridUpdate();
                    }

                    return cellBase.Control;
                }
                , System.Threading.Tasks.TaskContinuationOptions.ExecuteSynchronously);
        }

        public class RenderColumnConverter
             : BaseRenderConverter
        {
            public RenderColumnConverter()
            {
                DeferChildBindings = true;
            }

            protected override object GetStyleKey(DataObject obj)
            {
                GridColumn col = (GridColumn)obj;
                return col.Type + @"ColumnKey";
            }
        }

        #region Control Properties

        // Data binding content
        private static DataBindingGroup<GridColumn, TextColumn> _textColumnContent;
        public static DataBindingGroup<GridColumn, TextColumn> TextColumnContent
        {
            get
            {
                if (null == _textColumnContent)
                {
                    _textColumnContent = new DataBindingGroup<GridColumn, TextColumn>(
                        // Bindings
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (GridColumn o, DataEvaluation e) => { return GetColumnWidth(e.RegisterDependency(o, @"Width").Width); },
                            (TextColumn o) => { return o.Width; },
                            (TextColumn o, DataEvaluation e, ColumnWidth? v) => { e.RegisterBoundProperty(o, null, @"Width").Width = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (GridColumn o, DataEvaluation e) => { return TextWrapping.Wrap; },
                            (TextColumn o) => { return o.TextWrapping; },
                            (TextColumn o, DataEvaluation e, TextWrapping v) => { e.RegisterBoundProperty(o, null, @"TextWrapping").TextWrapping = v; }));
                }

                return _textColumnContent;
            }
        }

        private static DataBindingGroup<GridColumn, DateColumn> _dateColumnContent;
        public static DataBindingGroup<GridColumn, DateColumn> DateColumnContent
        {
            get
            {
                if (null == _dateColumnContent)
                {
                    _dateColumnContent = new DataBindingGroup<GridColumn, DateColumn>(
                        // Bindings
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (GridColumn o, DataEvaluation e) => { return e.RegisterDependency(o, @"Width").Width; },
                            (DateColumn o) => { return o.MaximumWidth; },
                            (DateColumn o, DataEvaluation e, double v) => { e.RegisterBoundProperty(o, null, @"MaximumWidth").MaximumWidth = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (GridColumn o, DataEvaluation e) => { return e.RegisterDependency(o, @"Width").Width; },
                            (DateColumn o) => { return o.MinimumWidth; },
                            (DateColumn o, DataEvaluation e, double v) => { e.RegisterBoundProperty(o, null, @"MinimumWidth").MinimumWidth = v; }));
                }

                return _dateColumnContent;
            }
        }

        private static DataBindingGroup<GridColumn, ImageColumn> _imageColumnContent;
        public static DataBindingGroup<GridColumn, ImageColumn> ImageColumnContent
        {
            get
            {
                if (null == _imageColumnContent)
                {
                    _imageColumnContent = new DataBindingGroup<GridColumn, ImageColumn>(
                        // Bindings
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (GridColumn o, DataEvaluation e) => { return e.RegisterDependency(o, @"Width").Width; },
                            (ImageColumn o) => { return o.MaximumWidth; },
                            (ImageColumn o, DataEvaluation e, double v) => { e.RegisterBoundProperty(o, null, @"MaximumWidth").MaximumWidth = v; }),
                        DataBindingDefinition.SourceToTarget(
                            null, null,
                            (GridColumn o, DataEvaluation e) => { return e.RegisterDependency(o, @"Width").Width; },
                            (ImageColumn o) => { return o.MinimumWidth; },
                            (ImageColumn o, DataEvaluation e, double v) => { e.RegisterBoundProperty(o, null, @"MinimumWidth").MinimumWidth = v; }));
                }

                return _imageColumnContent;
            }
        }
        #endregion // Control Properties
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 8;
            DataMember member;

            member = new DataBindings(DataTypeInstance, @"GridContent", typeof(Grid), typeof(CustomXamGrid), 
                // Binding group content function
                () => { return GridContent; });
            // Render metadata
            DataObjectImpl.SetMetadataCapacity(member, 1);
            DataObjectImpl.AddMetadata(member, new StylePartMetadata() { InitializeMethod = InitializeGrid });
            collection.Add(member);

            member = new DataBindings(DataTypeInstance, @"HeaderRowContent", typeof(GridHeaderRow), typeof(RowData), 
                // Binding group content function
                () => { return HeaderRowContent; });
            // Render metadata
            DataObjectImpl.SetMetadataCapacity(member, 1);
            DataObjectImpl.AddMetadata(member, new StylePartMetadata() { ToUIElement = GridHeaderRowToVisual });
            collection.Add(member);

            member = new DataBindings(DataTypeInstance, @"HeaderCellContent", typeof(GridHeaderCell), typeof(CellData), 
                // Binding group content function
                () => { return HeaderCellContent; });
            // Render metadata
            DataObjectImpl.SetMetadataCapacity(member, 1);
            DataObjectImpl.AddMetadata(member, new StylePartMetadata() { ToUIElement = GridHeaderCellToVisual });
            collection.Add(member);

            member = new DataBindings(DataTypeInstance, @"RowContent", typeof(GridRow), typeof(RowData), 
                // Binding group content function
                () => { return RowContent; });
            // Render metadata
            DataObjectImpl.SetMetadataCapacity(member, 1);
            DataObjectImpl.AddMetadata(member, new StylePartMetadata() { ToUIElement = GridRowToVisual });
            collection.Add(member);

            member = new DataBindings(DataTypeInstance, @"CellContent", typeof(GridCell), typeof(CellData), 
                // Binding group content function
                () => { return CellContent; });
            // Render metadata
            DataObjectImpl.SetMetadataCapacity(member, 1);
            DataObjectImpl.AddMetadata(member, new StylePartMetadata() { ToUIElement = GridCellToVisual });
            collection.Add(member);

            member = new DataBindings(DataTypeInstance, @"TextColumnContent", typeof(GridColumn), typeof(TextColumn), 
                // Binding group content function
                () => { return TextColumnContent; });
            // Render metadata
            DataObjectImpl.SetMetadataCapacity(member, 1);
            DataObjectImpl.AddMetadata(member, new StylePartMetadata()
                {
                    StyleKey = TextColumnKey,
                });
            collection.Add(member);

            member = new DataBindings(DataTypeInstance, @"DateColumnContent", typeof(GridColumn), typeof(DateColumn), 
                // Binding group content function
                () => { return DateColumnContent; });
            // Render metadata
            DataObjectImpl.SetMetadataCapacity(member, 1);
            DataObjectImpl.AddMetadata(member, new StylePartMetadata()
                {
                    StyleKey = DateColumnKey,
                });
            collection.Add(member);

            member = new DataBindings(DataTypeInstance, @"ImageColumnContent", typeof(GridColumn), typeof(ImageColumn), 
                // Binding group content function
                () => { return ImageColumnContent; });
            // Render metadata
            DataObjectImpl.SetMetadataCapacity(member, 1);
            DataObjectImpl.AddMetadata(member, new StylePartMetadata()
                {
                    StyleKey = ImageColumnKey,
                });
            collection.Add(member);
        }
    }
}
