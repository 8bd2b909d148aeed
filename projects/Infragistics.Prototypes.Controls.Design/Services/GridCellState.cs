/*
 * Immutable row and column position used to track a cell selection. Each Move method returns a new
 * value and leaves this one unchanged. A column of -1 marks a whole row, and Invalid is the pair
 * -2, -2.
 */
namespace Infragistics.Prototypes.Controls.Design.Services
{
    public struct GridCellState
    {
        public static readonly GridCellState Invalid = new GridCellState(-2, -2);
        private readonly int _row;
        private readonly int _column;

        public GridCellState(int row, int column)
        {
            _row = row;
            _column = column;
        }

        public bool IsInvalid
        {
            // Both coordinates must be below -1. A state such as 0, -2 is not reported as invalid.
            get { return _row < -1 && _column < -1; }
        }

        public bool IsRow
        {
            // Only the column is checked, so any row index with column -1 counts as a row
            // position.
            get { return _column == -1; }
        }


        public int Row
        {
            get { return _row; }
        }

        public int Column
        {
            get { return _column; }
        }

        public GridCellState MoveTo(int row, int column)
        {
            return new GridCellState(row, column);
        }

        /// <summary>
        /// No bounds are checked: moving left from column 0 gives column -1, which IsRow then
        /// reports as a row.
        /// </summary>
        public GridCellState MoveLeft()
        {
            return new GridCellState(this.Row, this.Column - 1);
        }

        public GridCellState MoveRight()
        {
            return new GridCellState(this.Row, this.Column + 1);
        }
        
        public GridCellState MoveUp()
        {
            return new GridCellState(this.Row - 1, this.Column);
        }
        
        public GridCellState MoveDown()
        {
            return new GridCellState(this.Row + 1, this.Column);
        }
    }
}
