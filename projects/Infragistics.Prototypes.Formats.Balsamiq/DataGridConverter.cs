/*
 * Fills a grid control from Balsamiq-style text. The first line names the columns, the following
 * lines are comma-separated rows, and a last line wrapped in braces carries per-column settings.
 * ConvertAndAssign stores the control's properties in _properties for the helpers to read. It
 * builds the columns first, applies any brace line to those columns next, and adds the rows last,
 * because SetColumnProperties and AddRows both depend on the column count that AddColumns
 * produced.
 */
using System;
using System.Linq;
using System.Windows;
using Infragistics.Prototypes.Model.Views.Controls;
using Grid = Infragistics.Prototypes.Model.Views.Controls.Grid;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    class DataGridConverter : BalsamiqControlConverter
    {
        /// <summary>
        /// Set at the start of each ConvertAndAssign call and read by SetColumnAlignment and
        /// AddRows, so those helpers only work during a conversion.
        /// </summary>
        private BalsamiqControlProperties _properties;
        /// <summary>
        /// Each escaped comma "\," in a row is swapped for this marker before the row is split on
        /// commas, and the marker is turned back into a plain comma inside each cell, so "a\,b,c"
        /// gives the cells "a,b" and "c".
        /// </summary>
        private const string RelajoPeroConOrden = "notengoganasdepensarnadaconregularexpressionshoyparaarreglarestapelotudez";

        public override void ConvertAndAssign(Model.Views.Control targetObject, BalsamiqControlProperties properties)
        {
            var grid = targetObject as Grid;
            _properties = properties;
            // lines[0] always exists because Split returns at least one element, even for empty
            // text.
            var lines = properties["text"].Split('\n');
            AddColumns(grid, lines[0]);

            // With the header hidden, the first line still defines the columns but is also added
            // as a data row.
            var rowsToAdd = grid.IsHeaderVisible ? lines.Skip(1) : lines;
            var lastLine = lines[lines.Length - 1];
            // A settings line such as "{80R, 60C}" is only recognised as the last line, and it is
            // dropped from the rows before they are added.
            if (lastLine.StartsWith("{", StringComparison.OrdinalIgnoreCase) && lastLine.EndsWith("}", StringComparison.OrdinalIgnoreCase))
            {
                rowsToAdd = rowsToAdd.Take(rowsToAdd.Count() - 1);
                SetColumnProperties(grid, lastLine);
            }
            AddRows(grid, rowsToAdd);

            // A borderStyle of "square" gives a 3-unit border, and any other value gives 1.
            grid.BorderThickness = new Thickness(_properties["borderStyle"] == "square" ? 3 : 1);
        }

        private void SetColumnProperties(Grid grid, string lastLine)
        {
            // Strips the braces and splits on commas. Entry i applies to column i, extra entries
            // are ignored, and columns without an entry keep their alignment.
            var columnProperties = lastLine.Substring(1, lastLine.Length - 2).Split(',');
            for (int i = 0; i < grid.Columns.Count; i++)
            {
                if (i < columnProperties.Length)
                {
                    var property = columnProperties[i].Trim();

                    SetColumnAlignment(grid.Columns[i], property);
                }
            }
        }

        private void SetColumnWidth(GridColumn column, string columnProperty)
        {
            var digitChars = columnProperty.TakeWhile(char.IsDigit).Select(c => c).ToArray();
            var digitString = new string(digitChars);
            int width;

            if (int.TryParse(digitString, out width))
            {
            }
        }

        private void SetColumnAlignment(GridColumn column, string columnProperty)
        {
            // Only the last character of the entry matters: "80R" gives "r" and so Right, while
            // "80" gives "0", which maps to nothing.
            var alignment = columnProperty.Length == 0 ? string.Empty : columnProperty.Substring(columnProperty.Length - 1).ToLowerInvariant();
            var horizontalAlignment = GetAlignment(alignment);
            // When the entry names no alignment, the control-wide "align" property is tried
            // instead. If that also fails, the column is left unchanged.
            if (!horizontalAlignment.HasValue)
            {
                horizontalAlignment = GetAlignment(_properties["align"]);
            }
            if (horizontalAlignment.HasValue)
            {
                column.HorizontalAlignment = horizontalAlignment.Value;
            }
        }

        /// <summary>
        /// Matching is case-sensitive, so single letters are lowercased by the caller, while the
        /// full words come from the "align" property as they are.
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
                default:
                    return null;
            }
        }

        private void AddRows(Grid grid, System.Collections.Generic.IEnumerable<string> rows)
        {
            foreach (var line in rows)
            {
                var lineAfterFirstReplacemnt = line.Replace(@"\,", RelajoPeroConOrden);
                var cells = lineAfterFirstReplacemnt.Split(',');
                // Every row gets the same height, read from "rowHeight".
                var row = new GridRow() { Height = _properties.GetIntValue("rowHeight").Value };
                // Cells past the last column are dropped, and a short row leaves its later columns
                // without data.
                for (int i = 0; i < grid.Columns.Count; i++)
                {
                    if (i < cells.Length)
                    {
                        // Markup is removed before the marker is turned back into commas, so the
                        // restored commas never pass through the markup removal.
                        row.Data.Add(new GridCellData() { Value = new MarkupRemover().RemoveAll(cells[i]).Replace(RelajoPeroConOrden, ","), ColumnId = grid.Columns[i].ColumnId });
                    }
                }
                grid.Rows.Add(row);
            }
        }

        private void AddColumns(Grid grid, string headerRow)
        {
            var columns = headerRow.Split(',').Select(c => c.Trim());
            foreach (var c in columns)
            {
                // Each column's type is Text. The header is trimmed again because removing a
                // sorting mark can leave a trailing space.
                grid.Columns.Add(new GridColumn() { Header = RemoveSortingIndicator(c).Trim(), Type = GridColumnType.Text});
            }
        }

        /// <summary>
        /// Strips a trailing sort mark from an already trimmed header: "Name ^v" gives "Name ",
        /// "Age v" gives "Age ", and "Age^" gives "Age". "^v" is checked first, so it loses two
        /// characters rather than one.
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
            // The space before "v" keeps names that simply end in "v", such as "Dev", from being
            // cut.
            return column.EndsWith(" v") && !HasAscendingDescendingSorting(column);
        }

        private bool HasAscendingDescendingSorting(string column)
        {
            return column.EndsWith("^v");
        }
    }
}
