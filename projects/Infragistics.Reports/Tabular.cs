/*
 * Provides the abstract base of grid-shaped report items: row definitions, column definitions and
 * the items of the cells, all registered as data members. Both definitions are created on first
 * read and stored through DataObjectImpl.SetDataObjectValue with their property descriptors, the
 * same path their private setters use. The cells are a child collection created on first read.
 */
namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// The base of the report items laid out in rows and columns: the row and column definitions and the items of the
    /// cells (placed through <see cref="Cell"/>).
    /// </summary>
    public abstract class Tabular : ReportItem
    {
        /// <summary>
        /// The factory is null because the class is abstract, and derived classes register their
        /// own.
        /// </summary>
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "Tabular", DataTypeKind.Entity, typeof(Tabular), typeof(ReportItem), null, null, DataMembers.Of("RowsDefinition", "ColumnsDefinition", "Cells"), null);

        /// <summary>
        /// These are the descriptors SetDataObjectValue receives for the two definition properties.
        /// </summary>
        internal static readonly DataProperty RowsDefinitionProperty = DataProperty.Create(DataTypeInstance, "RowsDefinition", typeof(TabularRows), null, DataPropertyFlags.None);
        internal static readonly DataProperty ColumnsDefinitionProperty = DataProperty.Create(DataTypeInstance, "ColumnsDefinition", typeof(TabularColumns), null, DataPropertyFlags.None);

        private TabularRows _rowsDefinition;
        private TabularColumns _columnsDefinition;
        private DataCollection<ReportItem> _cells;

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        internal TabularRows RowsDefinition
        {
            get
            {
                if (this._rowsDefinition == null)
                {
                    // Every write of this property goes through SetDataObjectValue, including this
                    // first creation, instead of assigning the field directly.
                    DataObjectImpl.SetDataObjectValue(this, RowsDefinitionProperty, new TabularRows(), null, ref this._rowsDefinition);
                }

                return this._rowsDefinition;
            }

            private set { DataObjectImpl.SetDataObjectValue(this, RowsDefinitionProperty, value, null, ref this._rowsDefinition); }
        }

        internal TabularColumns ColumnsDefinition
        {
            get
            {
                if (this._columnsDefinition == null)
                {
                    // Created through the same path as the row definitions, so a read never
                    // returns null.
                    DataObjectImpl.SetDataObjectValue(this, ColumnsDefinitionProperty, new TabularColumns(), null, ref this._columnsDefinition);
                }

                return this._columnsDefinition;
            }

            private set { DataObjectImpl.SetDataObjectValue(this, ColumnsDefinitionProperty, value, null, ref this._columnsDefinition); }
        }

        public DataCollection<ReportItem> Cells
        {
            // Created through CreateChildren on first read, so this property never returns null.
            get { return this._cells ?? (this._cells = this.CreateChildren<ReportItem>()); }
        }
    }
}
