/*
 * Fills a grid control from a delimited text property. The first line supplies comma-separated
 * column headers, the following lines supply row cells, and an optional last line wrapped in
 * braces holds per-column settings. ConvertAndAssign stores the property set in a field that
 * SetColumnAlignment and AddRows read later, so those helpers work only after it has run. It sets
 * the border thickness before building columns, because AddColumns subtracts that thickness from
 * each automatic column width. Columns are built first, then column settings are applied, and rows
 * come last, with each cell tied to its column by the column's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;


namespace Infragistics.Prototypes.Formats.Balsamiq
{
    class DataGridConverter : BalsamiqControlConverter
    {
        /// <summary>
        /// Marker put in place of an escaped comma before a row is split on commas, then turned
        /// back into a plain comma inside each cell, so "a\,b" stays one cell.
        /// </summary>
        private const string RelajoPeroConOrden = "notengoganasdepensarnadaconregularexpressionshoyparaarreglarestapelotudez";
        private BalsamiqControlProperties _properties;

        public override void ConvertAndAssign(Infragistics.Prototypes.Model.Views.Control targetObject, BalsamiqControlProperties properties)
        {
            Grid grid = targetObject as Grid;
            this._properties = properties;
            string[] lines = properties["text"].Split('\n');
            // The first line always defines the columns. It is skipped as data only when the grid
            // shows its header; otherwise it also becomes the first row.
            IEnumerable<string> rows = grid.IsHeaderVisible ? lines.Skip(1) : lines;
            string lastLine = lines[lines.Length - 1];
            grid.BorderThickness = new Thickness(_properties["borderStyle"] == "square" ? 3 : 1);
            AddColumns(grid, lines[0]);
            const StringComparison comparison = StringComparison.OrdinalIgnoreCase;
            // A last line such as {50R, 30L} is read as column settings rather than data, so it is
            // dropped from the rows and parsed separately.
            if (lastLine.StartsWith("{", comparison) && lastLine.EndsWith("}", comparison))
            {
                rows = rows.Take(rows.Count() - 1);
                SetColumnProperties(grid, lastLine);
            }
            AddRows(grid, rows);
        }

        private void SetColumnProperties(Grid grid, string lastLine)
        {
            // Strips the surrounding braces and splits on commas. Entry i applies to column i, and
            // columns without an entry keep their alignment.
            string[] propertiesArray = lastLine.Substring(1, lastLine.Length - 2).Split(',');
            for (int columnIndex = 0; columnIndex < grid.Columns.Count; columnIndex++)
            {
                if (columnIndex < propertiesArray.Length)
                {
                    string columnProperty = propertiesArray[columnIndex].Trim();
                    SetColumnAlignment(grid.Columns[columnIndex], columnProperty);
                }
            }
        }

        private void SetColumnWidth(GridColumn column, string columnProperty)
        {
            string firstNumber = new string(columnProperty.ToCharArray().TakeWhile(Char.IsDigit).ToArray());
            int width;
            if (int.TryParse(firstNumber, out width))
            {
            }
        }

        private void SetColumnAlignment(GridColumn column, string columnProperty)
        {
            // Reads the alignment from the entry's last character, lowercased, so "50R" yields "r"
            // and right alignment. An empty entry yields an empty string, which matches nothing.
            var alignment = columnProperty.Length == 0 ? string.Empty : columnProperty.Substring(columnProperty.Length - 1).ToLowerInvariant();
            var horizontalAlignment = GetAlignment(alignment);
            if (!horizontalAlignment.HasValue)
            {
                // Falls back to the control-wide align property, which may use full words. If that
                // matches nothing either, the column is left unchanged.
                horizontalAlignment = GetAlignment(_properties["align"]);
            }
            if (horizontalAlignment.HasValue)
            {
                column.HorizontalAlignment = horizontalAlignment.Value;
            }
        }

        /// <summary>
        /// Maps a one-letter or full-word alignment to a value. Matching is case-sensitive, and
        /// anything else returns null so the caller can fall back.
        /// </summary>
        private HorizontalAlignment? GetAlignment(string alignment)
        {
            switch (alignment)
            {
                case "r":
                case "right":
                    return HorizontalAlignment.Right;
                case "l":
                case "left":
                    return HorizontalAlignment.Left;
                case "c":
                case "center":
                    return HorizontalAlignment.Center;
            }
            return null;
        }

        private void AddRows(Grid grid, IEnumerable<string> rows)
        {
            foreach (var rawLineData in rows)
            {
                var lineData = rawLineData.Replace("\\,", RelajoPeroConOrden);
                var data = lineData.Split(',');
                GridRow row = new GridRow{Height = _properties.GetIntValue("rowHeight").Value};
                // Cells are matched to columns by position. Columns past the end of the line get
                // no cell in this row, and values past the last column are ignored.
                for (int columnIndex = 0; columnIndex < grid.Columns.Count; columnIndex++)
                {
                    if (columnIndex < data.Length)
                    {
                        // Markup is stripped from each cell before escaped commas are restored.
                        // Cell text is not trimmed, unlike headers.
                        row.Data.Add(new GridCellData(){ Value = new MarkupRemover().RemoveAll(data[columnIndex]).Replace(RelajoPeroConOrden,","), ColumnId = grid.Columns[columnIndex].ColumnId});
                    }
                }
                grid.Rows.Add(row);
            }
        }

        private void AddColumns(Grid grid, string headerRow)
        {
            var columns = headerRow.Split(',');
            var columnHeaders = columns.Select(c => c.Trim());

            if (columns.Length > 0)
            {
                // Splits the grid's width evenly among the columns, minus the left and right
                // border. For example, width 300, three columns and border 1 give 100 - 1 - 1 =
                // 98, truncated to an int.
                var automaticColumnWidth = (int)((grid.GetBounds().Width / columns.Length) - grid.BorderThickness.Left - grid.BorderThickness.Right);

                foreach (var column in columnHeaders)
                {
                    // Each header is trimmed, loses any trailing sort marker, then is trimmed
                    // again, so "Name ^" becomes "Name".
                    grid.Columns.Add(
                        new GridColumn
                            {
                                Header = RemoveSortingIndicator(column).Trim(),
                                Type = GridColumnType.Text,
                                Width = automaticColumnWidth
                            });
                }
                var gridBounds = grid.GetBounds();
                // Once the columns exist, the grid is switched to auto width and auto height,
                // keeping its existing minimum and maximum limits.
                grid.SetBounds(gridBounds.ChangeAutoSize(true, gridBounds.MinWidth, gridBounds.MaxWidth,true, gridBounds.MinHeight, gridBounds.MaxHeight));
            }
        }

        /// <summary>
        /// Drops a trailing "^v" (two characters) or a single trailing "^" or "v". For example,
        /// "Date ^v" becomes "Date " and "Size v" becomes "Size ".
        /// </summary>
        private string RemoveSortingIndicator(string column)
        {
            if (HasAscendingDescendingSorting(column))
            {
                return column.Substring(0, column.Length - 2);
            }
            if (HasAscendingSorting(column) || HasDescendingSorting(column))
            {
                return column.Substring(0, column.Length - 1);
            }
            return column;
        }

        private bool HasSortingIndicator(string column)
        {
            return HasAscendingSorting(column) || HasDescendingSorting(column) || HasAscendingDescendingSorting(column);
        }

        private bool HasAscendingSorting(string column)
        {
            return column.EndsWith("^");
        }

        private bool HasDescendingSorting(string column)
        {
            // Excludes "^v" so that a combined marker is not counted as descending.
            return column.EndsWith("v") && !HasAscendingDescendingSorting(column);
        }

        private bool HasAscendingDescendingSorting(string column)
        {
            return column.EndsWith("^v");
        }
    }
}
