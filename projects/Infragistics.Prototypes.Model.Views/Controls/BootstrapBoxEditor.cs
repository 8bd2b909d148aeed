/*
 * Edits the grid of rows and columns inside a BootstrapBox, and reads or writes the span, offset
 * and visibility values each control stores per form factor. Rows are the children of box.Content
 * and columns are the children of each Row, so every structural method works by index or IndexOf
 * on those two collections. New rows and columns come from the private CreateItem and CreateColumn
 * factories. The span, offset and visibility tables are indexed by casting a BootstrapFormFactor
 * to int, in the order Xs, Sm, Md, Lg. The GetActual methods resolve a value through
 * GetPropertyActualValue, falling back from the requested form factor toward Xs, and SplitRow uses
 * the same span table to lay out a row's columns from a list of spans.
 */
using System;
using System.Linq;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>
    /// Holds no instance state; every method works only on the box, row, column or control passed
    /// to it, and the property tables are static.
    /// </summary>
    public class BootstrapBoxEditor
    {
        public Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapFormFactor GetFormFactor(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row row)
        {
            // A row outside any BootstrapBox falls back to Xs rather than failing.
            BootstrapBox box = GetBox(row);
            return box == null ? BootstrapFormFactor.Xs : GetFormFactor(box);
        }

        public Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapFormFactor GetFormFactor(
            Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapBox box)
        {
            // The form factor comes from the width and height of the content that owns the box,
            // not from the box itself.
            Content content = box.OwnerContent;
            if (content != null)
            {
                return BootstrapContainerModel.GetFormFactor(new System.Windows.Size(content.Width, content.Height));
            }
            // Without owner content this returns enum value 0, which the property tables below
            // treat as their first, Xs, entry.
            return 0;
        }

        public Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapFormFactor GetFormFactor(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column column)
        {
            BootstrapBox box = GetBox(column);
            return box == null ? BootstrapFormFactor.Xs : GetFormFactor(box);
        }

        public BootstrapBox GetBox(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column column)
        {
            // Walks up the ancestors and returns the nearest BootstrapBox; callers treat a null
            // result as a column that is not inside a box.
            return column.GetFirstAncestor<BootstrapBox>();
        }

        public BootstrapBox GetBox(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row row)
        {
            return row.GetFirstAncestor<BootstrapBox>();
        }

        public int RowCount(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapBox box)
        {
            // Counts every direct child of box.Content, which this class treats as the row list.
            return box.Content.Children.Count;
        }

        public Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row GetRow(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapBox box, int rowIndex)
        {
            // The cast assumes the child at rowIndex is a Row; any other child type throws
            // InvalidCastException.
            var row = (Row) box.Content.Children[rowIndex];
            return row;
        }

        /// <summary>
        /// Removes a row from a specified <see cref="BootstrapBox"/>.
        /// </summary>
        /// <param name="box">A <see cref="BootstrapBox"/> instant to remove a row from.</param>
        /// <param name="row">The <see cref="Row"/> instance to remove.</param>
        /// <returns>The index of the removed row or -1 if specified row was not found in the box.</returns>
        public int RemoveRow(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapBox box, Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row row)
        {
            DataContract.NotNull(box, "box");
            DataContract.NotNull(row, "row");

            // The position in box.Content is both the value returned and the index handed to
            // RemoveRowAt, which checks it again before removing.
            int index = box.Content.Children.IndexOf(row);
            if (index != -1)
            {
                RemoveRowAt(box, index);
            }
            return index;
        }

        /// <summary>
        /// Removes a row from a specified <see cref="BootstrapBox"/> at a specified index.
        /// </summary>
        /// <param name="box">A <see cref="BootstrapBox"/> instant to remove a row from.</param>
        /// <param name="rowIndex">The index of the row to remove.</param>
        public void RemoveRowAt(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapBox box, int rowIndex)
        {
            DataContract.NotNull(box, "box");
            // Rejects any index outside 0 to Count - 1 before touching the collection; with 3 rows
            // only 0, 1 and 2 pass.
            DataContract.Requires(rowIndex >= 0 && rowIndex < box.Content.Children.Count, "rowIndex >= 0 && rowIndex < box.Content.Children.Count");
            box.Content.Children.RemoveAt(rowIndex);
        }

        /// <summary>
        /// Removes a column from a specified <see cref="Row"/>.
        /// </summary>
        /// <param name="row">A <see cref="Row"/> instant to remove a column from.</param>
        /// <param name="column">The <see cref="Column"/> instance to remove.</param>
        /// <returns>The index of the removed column or -1 if the specified column was not found in the row.</returns>
        public int RemoveColumn(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row row, Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column column)
        {
            DataContract.NotNull(row, "row");
            DataContract.NotNull(column, "column");

            // Unlike RemoveRow, this works on row.Children directly and needs no box.
            int index = row.Children.IndexOf(column);
            if (index != -1)
            {
                row.Children.RemoveAt(index);
            }
            return index;
        }

        /// <summary>
        /// Removes a column from a specified <see cref="BootstrapBox"/> at a specified index.
        /// </summary>
        /// <param name="box">A <see cref="BootstrapBox"/> instant to remove a column from.</param>
        /// <param name="rowIndex">The row index of the column to remove.</param>
        /// <param name="columnIndex">The index of the column to remove.</param>
        public void RemoveColumn(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapBox box, int rowIndex, int columnIndex)
        {
            // Only rowIndex is checked here; columnIndex goes straight to RemoveAt, so the caller
            // must pass a valid column position.
            DataContract.Requires(rowIndex >= 0 && rowIndex < box.Content.Children.Count, "rowIndex >= 0 && rowIndex < box.Content.Children.Count");
            Row row = (Row) box.Content.Children[rowIndex];

            row.Children.RemoveAt(columnIndex);
        }

        public Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column InsertColumn(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row row, int index)
        {
            // CreateColumn gives the new column zero margin and left alignment and copies nothing
            // from its neighbours.
            Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column newColumn = CreateColumn();
            row.Children.Insert(index, newColumn);
            return newColumn;
        }

        public Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column InsertColumnBasedOn(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row row, Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column column, int index)
        {
            // The template is cloned with its span properties only, then CreateColumn resets
            // margin and alignment; its content, offsets and visibility are not copied.
            Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column newColumn = CreateColumn(column);
            row.Children.Insert(index, newColumn);
            return newColumn;
        }

        public Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column InsertColumnAfter(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row row,
            Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column column, Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column newColumn)
        {
            // The caller supplies newColumn already built; with the reference column at index 2 it
            // lands at index 3, and null is returned when the reference column is not in the row.
            int index = row.Children.IndexOf(column);
            if (index != -1)
            {
                row.Children.Insert(index + 1, newColumn);
                return newColumn;
            }
            return null;
        }

        public Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column AddColumn(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row row)
        {
            Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column newColumn = CreateColumn();
            row.Children.Add(newColumn);
            return newColumn;
        }

        public Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row InsertRowBefore(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapBox box,
            Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row row, bool copySpans)
        {
            // Resolves the row to its index and delegates to the index overload, returning null
            // when the row is not in the box.
            int index = box.Content.Children.IndexOf(row);
            if (index != -1)
            {
                return InsertRowBefore(box, index, copySpans);
            }
            return null;
        }

        public Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row InsertRowAfter(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapBox box,
            Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row row, Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row newRow)
        {
            int index = box.Content.Children.IndexOf(row);
            if (index != -1)
            {
                // newRow is inserted as given, with no columns created or copied, unlike the
                // copySpans overloads.
                box.Content.Children.Insert(index+1, newRow);
                return newRow;
            }
            return null;
        }

        public Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row InsertRowAfter(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapBox box,
            Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row row, bool copySpans)
        {
            int index = box.Content.Children.IndexOf(row);
            if (index != -1)
            {
                return InsertRowAfter(box, index, copySpans);
            }
            return null;
        }

        public Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row InsertRowBefore(
            Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapBox box, int index, bool copySpans)
        {
            // Inserting at index pushes the current row down: with rows A, B, C and index 1, the
            // new row sits between A and B and, when copySpans is set, takes B's columns as its
            // template.
            return InsertRow(box, index, copySpans ? (Row) box.Content.Children[index] : null);
        }

        public Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row InsertRowAfter(
            Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapBox box, int index, bool copySpans)
        {
            // The template is still the row at index while the insert position is index + 1; with
            // index 2 in a three-row box the new row goes to position 3, the end of the list.
            return InsertRow(box, index + 1, copySpans ? (Row)box.Content.Children[index] : null);
        }

        public Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row InsertRow(
            Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapBox box, int index, Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row basedOn = null)
        {
            // CreateItem returns an empty Row, so without a template the new row has no columns.
            Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row newRow = CreateItem();
            // if based on -- copy the columns without content, keeping margin, spans and offsets
            if (basedOn != null)
            {
                // OfType skips any child of the template that is not a Column.
                foreach (Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column column in basedOn.Children.OfType<Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column>())
                {
                    // copyJustSpans: false keeps margin, span and offset values, unlike the
                    // span-only clone in CreateColumn; these clones do not pass through
                    // CreateColumn, so margin and alignment are not reset afterwards.
                    Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column newColumn = column.Clone<Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column>(new ColumnCloneNoContent(copyJustSpans: false));
                    newRow.Children.Add(newColumn);
                }
            }

            box.Content.Children.Insert(index, newRow);
            return newRow;
        }

        public Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row AddRow(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapBox box)
        {
            // Appends an empty row after the last one.
            Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row newRow = CreateItem();
            box.Content.Children.Add(newRow);
            return newRow;
        }


        public bool SwapRight(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapBox box, int rowIndex, int columnIndex)
        {
            // An out-of-range rowIndex returns false instead of throwing.
            if (rowIndex >= 0 && rowIndex < box.Content.Children.Count)
            {
                var row = (Row)box.Content.Children[rowIndex];
                // The last column cannot move right, so valid indexes run from 0 to Count - 2;
                // with 3 columns, index 1 moves to 2 and index 2 returns false.
                if (columnIndex >= 0 && columnIndex < row.Children.Count - 1)
                {
                    var element = row.Children[columnIndex];
                    // After the removal the right neighbour shifts into columnIndex, so inserting
                    // at columnIndex + 1 puts the element just after it.
                    row.Children.RemoveAt(columnIndex);
                    row.Children.Insert(columnIndex + 1, element);
                    return true;
                }
            }
            return false;
        }

        public bool SwapLeft(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapBox box, int rowIndex, int columnIndex)
        {
            if (rowIndex >= 0 && rowIndex < box.Content.Children.Count)
            {
                var row = (Row) box.Content.Children[rowIndex];
                // The first column cannot move left, so valid indexes run from 1 to Count - 1.
                if (columnIndex > 0 && columnIndex < row.Children.Count)
                {
                    var element = row.Children[columnIndex];
                    row.Children.RemoveAt(columnIndex);
                    row.Children.Insert(columnIndex - 1, element);
                    return true;
                }
            }
            return false;
        }

        public bool SwapUp(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapBox box, int rowIndex)
        {
            // Row 0 cannot move up; rows 1 to Count - 1 swap with the row above.
            if (rowIndex > 0 && rowIndex < box.Content.Children.Count)
            {
                var element = box.Content.Children[rowIndex];
                box.Content.Children.RemoveAt(rowIndex);
                box.Content.Children.Insert(rowIndex - 1, element);
                return true;
            }
            return false;
        }

        public bool SwapDown(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapBox box, int rowIndex)
        {
            // The last row cannot move down; with 4 rows, indexes 0 to 2 are accepted.
            if (rowIndex >= 0 && rowIndex < box.Content.Children.Count -1)
            {
                var element = box.Content.Children[rowIndex];
                box.Content.Children.RemoveAt(rowIndex);
                box.Content.Children.Insert(rowIndex + 1, element);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Indexed by (int)formFactor in the order Xs, Sm, Md, Lg; GetPropertyActualValue relies on
        /// this order when it walks toward index 0, and ColumnCloneNoContent uses the table to pick
        /// which properties to copy.
        /// </summary>
        private static readonly DataProperty[] _SpanProperties = new[]
        {
            BootstrapContainer.SpanXsExtensionProperty,
            BootstrapContainer.SpanSmExtensionProperty,
            BootstrapContainer.SpanMdExtensionProperty,
            BootstrapContainer.SpanLgExtensionProperty,
        };

        public static DataProperty GetSpanProperty(BootstrapFormFactor formFactor)
        {
            // The form factor is cast straight to an index, so only values 0 to 3 select an entry.
            return _SpanProperties[(int) formFactor];
        }

        /// <summary>
        /// Same order as the span table; the three tables are indexed in parallel by form factor.
        /// </summary>
        private static DataProperty[] _OffsetProperties = new[]
        {
            BootstrapContainer.OffsetXsExtensionProperty,
            BootstrapContainer.OffsetSmExtensionProperty,
            BootstrapContainer.OffsetMdExtensionProperty,
            BootstrapContainer.OffsetLgExtensionProperty,
        };


        /// <summary>
        /// Visibility per form factor; ColumnCloneNoContent copies none of these in either mode.
        /// </summary>
        private static DataProperty[] _VisibilityProperties = new[]
        {
            BootstrapContainer.VisibilityXsExtensionProperty,
            BootstrapContainer.VisibilitySmExtensionProperty,
            BootstrapContainer.VisibilityMdExtensionProperty,
            BootstrapContainer.VisibilityLgExtensionProperty,
        };

        public static DataProperty GetVisibilityProperty(BootstrapFormFactor formFactor)
        {
            return _VisibilityProperties[(int)formFactor];
        }

        public static DataProperty GetOffsetProperty(BootstrapFormFactor formFactor)
        {
            return _OffsetProperties[(int) formFactor];
        }

        public int GetSpan(Infragistics.Prototypes.Model.Views.Control control, BootstrapFormFactor formFactor)
        {
            // Reads the raw value stored for this form factor only, with no fallback;
            // GetActualColumnSpan applies the fallback.
            var property = _SpanProperties[(int) formFactor];
            return (int) property.GetValue(control);
        }

        public void SetSpan(Infragistics.Prototypes.Model.Views.Control control, int span, Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapFormFactor formFactor)
        {
            var property = _SpanProperties[(int)formFactor];
            // Writes one form factor and leaves the others alone, so in GetActualColumnSpan a span
            // set at Xs still applies to larger form factors whose own span is unset.
            property.SetValue(control, span);
        }

        public int GetDefaultSpanValue()
        {
            // Fallback for GetActualColumnSpan when no span is set at the requested or any smaller
            // form factor; 12 is the full width of the Bootstrap grid, so such a column fills its
            // row.
            return 12;
        }

        public ResponsivePropertyValue<int> GetActualColumnSpan(Infragistics.Prototypes.Model.Views.Control model, BootstrapFormFactor formFactor)
        {
            BootstrapFormFactor valueDefinedIn;
            // -1 marks an unset span. Example: asking for Md with Md at -1 and Sm at 6 returns 6
            // with DefinedIn Sm; if Md, Sm and Xs are all -1 the result is 12 with DefinedIn of
            // value 0.
            int actual = GetPropertyActualValue(model, formFactor, GetDefaultSpanValue(), -1, _SpanProperties, out valueDefinedIn);

            return new ResponsivePropertyValue<int>(actual, valueDefinedIn);
        }

        public int GetOffset(Infragistics.Prototypes.Model.Views.Control control, BootstrapFormFactor formFactor)
        {
            var property = _OffsetProperties[(int)formFactor];
            return (int)property.GetValue(control);
        }

        public void SetOffset(Infragistics.Prototypes.Model.Views.Control control, int span, BootstrapFormFactor formFactor)
        {
            var property = _OffsetProperties[(int)formFactor];
            property.SetValue(control, span);
        }

        public int GetDefaultOffset()
        {
            // Offset used when no offset is set down to Xs.
            return 0;
        }

        public ResponsivePropertyValue<int> GetActualOffset(Infragistics.Prototypes.Model.Views.Control model, BootstrapFormFactor formFactor)
        {
            BootstrapFormFactor valueDefinedIn;
            // Offsets also use -1 as unset, so an explicit 0 stops the fallback, while -1 falls
            // through to smaller form factors and finally to 0.
            int actual = GetPropertyActualValue(model, formFactor, GetDefaultOffset(), -1, _OffsetProperties, out valueDefinedIn);

            return new ResponsivePropertyValue<int>(actual, valueDefinedIn);
        }



        public BootstrapVisibility GetVisibility(Infragistics.Prototypes.Model.Views.Control control, BootstrapFormFactor formFactor)
        {
            var property = _VisibilityProperties[(int)formFactor];
            // Unboxes the stored value as BootstrapVisibility with no fallback; Undefined here
            // means no value is set at this form factor.
            return (BootstrapVisibility) property.GetValue(control);
        }

        public void SetVisibility(Infragistics.Prototypes.Model.Views.Control control, BootstrapVisibility visibility, BootstrapFormFactor formFactor)
        {
            var property = _VisibilityProperties[(int)formFactor];
            property.SetValue(control, visibility);
        }

        public ResponsivePropertyValue<BootstrapVisibility> GetActualVisibility(Infragistics.Prototypes.Model.Views.Control model, BootstrapFormFactor formFactor)
        {
            BootstrapFormFactor valueDefinedIn;
            // Undefined is the unset marker, so a form factor holding Undefined takes its
            // visibility from the next smaller one, and Visible is used when none is set.
            BootstrapVisibility actual = GetPropertyActualValue(model, formFactor, GetDefaultVisibility(), BootstrapVisibility.Undefined, _VisibilityProperties, out valueDefinedIn);

            return new ResponsivePropertyValue<BootstrapVisibility>(actual, valueDefinedIn);
        }

        public BootstrapVisibility GetDefaultVisibility()
        {
            return BootstrapVisibility.Visible;
        }

        public System.Collections.Generic.IEnumerable<ResponsivePropertyValue<BootstrapVisibility>> GetAllVisibilityValues(
            Infragistics.Prototypes.Model.Views.Control control)
        {
            // Ordered largest to smallest, so results come out Lg, Md, Sm, Xs.
            var formFactors = new[] {BootstrapFormFactor.Lg, BootstrapFormFactor.Md, BootstrapFormFactor.Sm, BootstrapFormFactor.Xs, };

            // Each result's DefinedIn is the queried factor, not the factor the value came from,
            // so an Lg entry inherited from Sm still reports Lg. Select is deferred, so the values
            // are read from the control each time the sequence is enumerated.
            return formFactors.Select(factor => new ResponsivePropertyValue<BootstrapVisibility>(GetActualVisibility(control, factor).Value, factor));
        }

        /// <summary>
        /// Applies spans to the row's columns in a repeating cycle. Example: with 5 columns and
        /// spans {4, 4, 4}, columns 0 to 2 get 4. If columns 3 and 4 have content, a second pass
        /// gives them 4 too. That pass then either creates column 5 with span 4 (when
        /// revert is set) or stops there. An empty spans array changes nothing. A new row has no
        /// columns, so revert is what builds its cells from the spans.
        /// </summary>
        public void SplitRow(
            Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapBox box, 
            Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row row, int[] spans, 
            Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapFormFactor formFactor,
            bool revert, int defaultHeight = -1)
        {
            // Besides the early exit, this guard keeps the division below from dividing by zero.
            if (spans.Length == 0)
            {
                return;
            }

            // Only the span for this form factor is written; each column's spans for the other
            // form factors stay as they are.
            var property = _SpanProperties[(int) formFactor];

            int columnIndex = 0;
            // One pass more than the number of whole cycles that fit the existing columns: 5
            // columns and 3 spans give 5 / 3 + 1 = 2 passes. With revert set, the last pass can
            // add columns beyond the current count.
            int loopCount = row.Children.Count / spans.Length + 1;
            DataCollection<Infragistics.Prototypes.Model.Views.Control> children = row.Children;
            for (int i = 0; i < loopCount; i++)
            {
                for (int j = 0; j < spans.Length; j++)
                {
                    Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column column;
                    // Existing columns are reused in order and keep their content.
                    if (columnIndex < children.Count)
                    {
                        // Assumes every child of the row is a Column; the cast throws otherwise.
                        column = (Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column) row.Children[columnIndex];
                    }
                    else if (revert)
                    {
                        column = CreateColumn();
                        children.Add(column);
                    }
                    else
                    {
                        // Without revert, running out of columns ends the method, so no columns
                        // are ever added.
                        return;
                    }

                    property.SetValue(column, spans[j]);
                    // -1 keeps each column's current height; any other value gives it that fixed
                    // height with autoHeight off.
                    if (defaultHeight != -1)
                    {
                        ResizeColumn(column, defaultHeight, false);
                    }

                    columnIndex++;
                }
                // After each pass, the columns past the last spanned one are checked. If none of
                // them holds children, they are all removed and the method ends. A single
                // non-empty trailing column keeps all of them, and another pass follows if one
                // remains.
                bool remove = true;
                for (int j = columnIndex; j < children.Count; j++)
                {
                    Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column column = (Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column) children[j];
                    if (column.Children.Count > 0)
                    {
                        remove = false;
                        break;
                    }
                }
                if (remove)
                {
                    // With 5 columns, 3 spans and columns 3 and 4 empty, this removes 2 columns
                    // starting at 3; when nothing trails, it removes 0 and just returns.
                    children.RemoveRange(columnIndex, children.Count - columnIndex);
                    return;
                }
            }
        }

        public int GetDefaultSpan(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column baseColumn, Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapFormFactor formFactor)
        {
            // With no base column the default comes from the Xs span property's default value,
            // whatever form factor was asked for.
            if (baseColumn == null)
            {
                return (int) BootstrapContainer.SpanXsExtensionProperty.GetDefaultValue(baseColumn);
            }
            // Returns the base column's own stored span for this form factor, without the fallback
            // that GetActualColumnSpan applies.
            return GetSpan(baseColumn, formFactor);
        }

        #region Private helpers
        private static Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column CreateColumn(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column basedOn = null)
        {
            // A template is cloned with spans only, so its content, margin, offsets and alignment
            // are not carried over.
            Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column column = basedOn == null ? new Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column() : basedOn.Clone<Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column>(new ColumnCloneNoContent(copyJustSpans: true));
            // Both writes run for new and cloned columns alike, so every column from this factory
            // has zero margin and left alignment.
            BootstrapContainer.MarginExtensionProperty.SetValue(column, new Thickness(0));
            BootstrapContainer.HorizontalAlignmentExtensionProperty.SetValue(column, HorizontalAlignment.Left);
            return column;
        }

        private static Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row CreateItem()
        {
            var item = new Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row();
            // Same call as ResizeRow with height 0 and autoHeight true, so a new row starts with
            // automatic height.
            item.SetBounds(Infragistics.Prototypes.Model.Primitives.Bounds.Zero.ResizeTo(0, 0, true, true));
            return item;
        }

        public void ResizeRow(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row row, int height, bool autoHeight)
        {
            // Builds the bounds from Bounds.Zero, so only the height and the auto-height flag come
            // from the arguments.
            row.SetBounds(Infragistics.Prototypes.Model.Primitives.Bounds.Zero.ResizeTo(0, height, true, autoHeight));
        }

        public void ResizeColumn(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column column, int height, bool autoHeight)
        {
            // Same as ResizeRow but for a column; SplitRow calls it with autoHeight false.
            column.SetBounds(Infragistics.Prototypes.Model.Primitives.Bounds.Zero.ResizeTo(0, height, true, autoHeight));
        }

        public void GetColumnHeight(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column column, out int height, out bool autoHeight)
        {
            // Reads back the height and auto-height flag from the column's current bounds, the
            // pair that ResizeColumn writes.
            Infragistics.Prototypes.Model.Primitives.Bounds bounds = column.GetBounds();
            height = bounds.Height;
            autoHeight = bounds.AutoHeight;
        }

        /// <summary>
        /// CloneWriter that decides, property by property, whether a clone copies it;
        /// IgnoreProperty returning true skips that property.
        /// </summary>
        private class ColumnCloneNoContent : CloneWriter
        {
            /// <summary>
            /// True selects the span-only mode used by CreateColumn; false selects the margin, span
            /// and offset mode used by InsertRow.
            /// </summary>
            private readonly bool _copyJustSpans;

            public ColumnCloneNoContent(bool copyJustSpans) : base(false)
            {
                _copyJustSpans = copyJustSpans;
            }

            protected override bool IgnoreProperty(DataProperty property)
            {
                if (_copyJustSpans)
                {
                    // Every property except the four span properties is ignored.
                    return Array.IndexOf(_SpanProperties, property) == -1;
                }
                // Keeps margin, spans and offsets; visibility, alignment and all other properties
                // are ignored.
                return  property != BootstrapContainer.MarginExtensionProperty && Array.IndexOf(_SpanProperties, property) == -1 &&
                        Array.IndexOf(_OffsetProperties, property) == -1;
            }
        }

        /// <summary>
        /// Pairs a resolved value with the form factor it was found in, as returned by the
        /// GetActual methods; both fields are read-only after construction.
        /// </summary>
        public struct ResponsivePropertyValue<T>
        {
            readonly T _value;
            readonly BootstrapFormFactor _definedIn;

            public ResponsivePropertyValue(T value, BootstrapFormFactor definedIn)
            {
                _value = value;
                _definedIn = definedIn;
            }

            public T Value
            {
                get { return _value; }
            }

            public BootstrapFormFactor DefinedIn
            {
                get { return _definedIn; }
            }
        }


        private static T GetPropertyActualValue<T>(Infragistics.Prototypes.Model.Views.Control model, BootstrapFormFactor formFactor, T defaultValue, T unsetValue, DataProperty[] properties, out BootstrapFormFactor valueDefinedIn)
        {
            T actual = defaultValue;
            // Stays 0 when no form factor has a set value, the same report as a value found at
            // index 0.
            valueDefinedIn = 0;
            // Walks from the requested form factor down to index 0: Lg checks Lg, Md, Sm, then Xs,
            // and the first set value wins.
            for (int i = (int)formFactor; i >= 0; i--)
            {
                T value = (T)properties[i].GetValue(model);
                // The static object.Equals compares the boxed values, so this works for both int
                // and enum types without a constraint on T.
                if (!Equals(value, unsetValue))
                {
                    valueDefinedIn = (BootstrapFormFactor)i;
                    actual = value;
                    break;
                }
            }
            return actual;
        }
        #endregion
    }
}
