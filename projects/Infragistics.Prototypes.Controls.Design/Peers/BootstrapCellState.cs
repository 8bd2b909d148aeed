/*
 * An immutable pair of row and column names. A null column marks a whole row, a non-null column
 * marks a cell in that row, and Empty marks no position.
 */
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    public struct BootstrapCellState
    {
        private readonly string _row;
        private readonly string _column;

        public BootstrapCellState(string row, string column) : this()
        {
            this._row = row;
            this._column = column;
        }

        public bool IsEmpty
        {
            get
            {
                // Only the row decides emptiness, so Empty, with both parts null, also reports
                // IsRow. A default-constructed value matches Empty.
                return this._row == null;
            }
        }

        public bool IsRow
        {
            get
            {
                return this._column == null;
            }
        }

        public string Row
        {
            get
            {
                return this._row;
            }
        }

        public string Column
        {
            get
            {
                return this._column;
            }
        }

        public override string ToString()
        {
            // Null parts print as blanks, so Empty formats as "Row:  Column: ".
            return string.Format("Row: {0} Column: {1}", this.Row, this.Column);
        }

        public static readonly BootstrapCellState Empty = new BootstrapCellState(null, null);
    }
}
