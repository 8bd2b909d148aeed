/*
 * Handles grid events for a page whose "SelectedValue" column is edited with a combo editor. When
 * a cell of that column enters edit mode, the editor is rebound to the row's own Values list and
 * SelectedValue property. On leaving edit mode, a non-null selection becomes the cell's new value.
 * Whenever the active cell changes, activation moves to the SelectedValue cell of the same row.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Infragistics.Controls.Grids;

namespace CustomComboEditorColumn
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            InitializeComponent();
        }

        private void xamGrid_CellEnteredEditMode(object sender, Infragistics.Controls.Grids.EditingCellEventArgs e)
        {
            if (e.Cell.Column.Key == "SelectedValue")
            {
                var combo = e.Editor as Infragistics.Controls.Editors.XamComboEditor;
                if (combo != null)
                {
                    // set the combobox items to dynamically filtered values set. 
                    Binding valueSetBinding = new Binding() { Source = e.Cell.Row.Data, Path = new PropertyPath("Values") };
                    // Each row carries its own suggestion list, so the items are rebound for each
                    // edit. Clearing first drops whatever value or binding the column's content
                    // provider had put on the editor.
                    combo.ClearValue(Infragistics.Controls.Editors.XamComboEditor.ItemsSourceProperty);
                    combo.SetBinding(Infragistics.Controls.Editors.XamComboEditor.ItemsSourceProperty, valueSetBinding);

                    // set the combobox's text/value to the attribute's selected value
                    Binding selectedValueBinding = new Binding() { Source = e.Cell.Row.Data, Path = new PropertyPath(e.Cell.Column.Key), Mode = BindingMode.TwoWay, ValidatesOnNotifyDataErrors = true , NotifyOnValidationError = true};
                    // The selection binds two-way to the row property named by the column key,
                    // with notify-data-error validation turned on. Errors the row's view model
                    // records for SelectedValue therefore show on the editor.
                    combo.ClearValue(Infragistics.Controls.Editors.ComboEditorBase<Infragistics.Controls.Editors.ComboEditorItem, Infragistics.Controls.Editors.ComboEditorItemControl>.SelectedItemProperty);
                    combo.SetBinding(Infragistics.Controls.Editors.ComboEditorBase<Infragistics.Controls.Editors.ComboEditorItem, Infragistics.Controls.Editors.ComboEditorItemControl>.SelectedItemProperty, selectedValueBinding);
                }
            }
        }

        private void xamGrid_CellExitingEditMode(object sender, Infragistics.Controls.Grids.ExitEditingCellEventArgs e)
        {
            // A cancelled edit keeps the old value. So does an editor of another type, or an empty
            // selection.
            if(e.Cell.Column.Key == "SelectedValue" && !e.EditingCanceled)
            {
                var combo = e.Editor as CustomXamCombooEditor;
                if(combo != null)
                {
                    if(combo.SelectedItem != null)
                    {
                        e.NewValue = combo.SelectedItem;
                    }
                }
            }
        }

        private void xamGrid_ActiveCellChanged(object sender, EventArgs e)
        {
            // If the grid, active cell, row, SelectedValue column or its cell is missing, the
            // handler returns before the indexers below act.
            if (this.xamGrid == null
                || xamGrid.ActiveCell == null
                || xamGrid.ActiveCell.Row == null
               || xamGrid.Columns == null
               || xamGrid.Columns.AllVisibleChildColumns == null
               || xamGrid.Columns.AllVisibleChildColumns["SelectedValue"] == null
               || xamGrid.Rows[xamGrid.ActiveCell.Row.Index] == null
               || xamGrid.Rows[xamGrid.ActiveCell.Row.Index].Cells == null
               || xamGrid.Rows[xamGrid.ActiveCell.Row.Index].Cells[xamGrid.Columns.AllVisibleChildColumns["SelectedValue"]] == null)
                return;

            // For example, activating any other cell in row 2 makes row 2's SelectedValue cell
            // active instead. The check skips the assignment when that cell is already active.
            if (!xamGrid.Rows[xamGrid.ActiveCell.Row.Index].Cells[xamGrid.Columns.AllVisibleChildColumns["SelectedValue"]].IsActive)
                xamGrid.Rows[xamGrid.ActiveCell.Row.Index].Cells[xamGrid.Columns.AllVisibleChildColumns["SelectedValue"]].IsActive = true;
        }

    }

}
