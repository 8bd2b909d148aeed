using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Infragistics.Controls.Editors;
using Infragistics.Controls.Grids;

namespace CustomComboEditorColumn
{
    /// <summary>
    /// The column content provider for the <see cref="System.Windows.Controls.ComboBox"/>column
    /// </summary>
    public class ComboBoxColumnContentProvider : Infragistics.Controls.Grids.Primitives.ColumnContentProviderBase
    {
        /// <summary>
        /// One text block and one combo are reused for every cell the provider serves, so each call
        /// rebinds them to the current row.
        /// </summary>
        private TextBlock _tb;
        private XamComboEditor _combobox;
        private CustomComboBoxColumn _Column;
        private bool m_NeedsRefresh;

        /// <summary>
        /// Initializes a new instance of the ComboBoxColumnContentProvider class.
        /// </summary>
        public ComboBoxColumnContentProvider()
        {
            this._tb = new TextBlock();
            this._combobox = new XamComboEditor();
            // Item-adding events are forwarded to the column that last built the editor; before
            // the first edit _Column is null and they are dropped.
            this._combobox.ItemAdding += new EventHandler<ComboItemAddingEventArgs<ComboEditorItem>>(_combobox_ItemAdding);
        }

        void _combobox_ItemAdding(object sender, ComboItemAddingEventArgs<ComboEditorItem> e)
        {
            if (this._Column != null)
            {
                this._Column.OnXamComboEditorItemAdding(e);
            }
        }

        /// <summary>
        /// Resets the content of the provider.
        /// </summary>
        public override void ResetContent()
        {
            // Flags the display binding to be rebuilt at the next adjustment, because the provider
            // may now serve a different row.
            this.m_NeedsRefresh = true;
            base.ResetContent();
        }

        /// <summary>
        /// Adjusts the visual representation of the specified cell.
        /// </summary>
        /// <param name="cell">A reference to the cell that we need to adjust.</param>
        public override void AdjustDisplayElement(Infragistics.Controls.Grids.Cell cell)
        {
            // Rebinds only after a reset, which avoids creating a new binding on every layout
            // pass.
            if (this.m_NeedsRefresh)
            {
                CustomComboBoxColumn column = (CustomComboBoxColumn)cell.Column;

                Binding bXAML = new Binding();
                bXAML.Source = cell.Row.Data;
                if (column.DisplayMemberPath != null)
                {
                    // With a display path, the text binds to a member of the selected object, for
                    // example "SelectedValue.ValueDescription".
                    bXAML.Path = new PropertyPath(string.Format("{0}.{1}", column.Key, column.DisplayMemberPath));
                }
                else
                {
                    bXAML.Path = new PropertyPath(column.Key);
                }
                bXAML.Mode = BindingMode.TwoWay;
                this._tb.SetBinding(TextBlock.TextProperty, bXAML);
                this.m_NeedsRefresh = false;
                base.AdjustDisplayElement(cell);
            }
        }


        /// <summary>
        /// Resolves the provider's element according to a cell object and the specified binding.
        /// </summary>
        /// <param name="cell">A reference to the cell instance that contains this provider.</param>
        /// <param name="cellBinding">A reference to the cell binding.</param>
        /// <returns>A reference to the element used to display the cell's content.</returns>
        public override FrameworkElement ResolveDisplayElement(Infragistics.Controls.Grids.Cell cell, System.Windows.Data.Binding cellBinding)
        {
            CustomComboBoxColumn column = (CustomComboBoxColumn)cell.Column;
            Binding bXAML = new Binding();
            bXAML.Source = cell.Row.Data;
            if (column.DisplayMemberPath != null)
            {
                bXAML.Path = new PropertyPath(string.Format("{0}.{1}", column.Key, column.DisplayMemberPath));
            }
            else
            {
                bXAML.Path = new PropertyPath(column.Key);
            }
            bXAML.Mode = BindingMode.TwoWay;
            this._tb.SetBinding(TextBlock.TextProperty, bXAML);

            return this._tb;
        }



        /// <summary>
        /// Resolves a value from the content provider's editor.
        /// </summary>
        /// <param name="cell">A reference to the cell instance that contains this provider.</param>
        /// <returns>A reference to the object that contains the provider's editor value.</returns>
        public override object ResolveValueFromEditor(Infragistics.Controls.Grids.Cell cell)
        {
            // The value returned is the selected object itself, not its text, so typed text that
            // matches no item gives whatever the selection holds.
            return this._combobox.SelectedItem;
        }

        /// <summary>
        /// Resolves a reference to the control that will serve as an editor for the cell.
        /// </summary>
        /// <param name="cell">A reference to the cell instance that contains the content provider.</param>
        /// <param name="editorValue">A reference to the object that contains the editor value.</param>
        /// <param name="availableWidth">The available width inside the parent's cell.</param>
        /// <param name="availableHeight">The available height inside the parent's cell.</param>
        /// <param name="editorBinding">A reference to the editor's binding object.</param>
        /// <returns>A reference to the editor control.</returns>
        protected override FrameworkElement ResolveEditorControl(Infragistics.Controls.Grids.Cell cell, object editorValue, double availableWidth, double availableHeight, System.Windows.Data.Binding editorBinding)
        {
            CustomComboBoxColumn column = (CustomComboBoxColumn)cell.Column;
            // Remembered so ItemAdding events reach the column whose editor is currently open.
            this._Column = column;

            // A fixed column-wide list wins; otherwise the list is bound per row through
            // ItemSourceMemberPath, which must then name a property on the row data.
            if (column.ItemSource != null)
            {
                this._combobox.SetValue(XamComboEditor.ItemsSourceProperty, column.ItemSource);
            }
            else
            {
                 Binding bItemSource = new Binding()
                {
                    Source = cell.Row.Data,
                    Path = new PropertyPath(column.ItemSourceMemberPath)
                };
                 this._combobox.SetBinding(XamComboEditor.ItemsSourceProperty, bItemSource);
            }
           
            Binding bXAML = new Binding();
            bXAML.Source = cell.Row.Data;
            bXAML.Path = new PropertyPath(column.Key);
            bXAML.Mode = BindingMode.TwoWay;
            this._combobox.SetBinding(XamComboEditor.SelectedItemProperty, bXAML);
            this._combobox.SetValue(XamComboEditor.DisplayMemberPathProperty, column.DisplayMemberPath);
            this._combobox.SetValue(XamComboEditor.EmptyTextProperty, column.EmptyText);
            this._combobox.SetValue(XamComboEditor.CustomValueEnteredActionProperty, column.CustomValueEnteredAction);
            this._combobox.SetValue(XamComboEditor.AutoCompleteProperty, column.AutoComplete);
            this._combobox.SetValue(XamComboEditor.AutoCompleteDelayProperty, column.AutoCompleteDelay);
            this._combobox.Style = cell.EditorStyleResolved;
            // The row is set as DataContext so the style's and template's relative bindings
            // resolve against the edited row.
            this._combobox.DataContext = cell.Row.Data;
            return this._combobox;
        }
    }
}
