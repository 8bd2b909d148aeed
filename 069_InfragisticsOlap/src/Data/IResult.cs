/*
 * Contract for a query result: a row axis, a column axis and a two-dimensional grid of cells.
 */
using Infragistics.Olap.Data.Base;

namespace Infragistics.Olap.Data
{
    public interface IResult
    {
        IResultAxis RowAxis { get; }
        IResultAxis ColumnAxis { get; }
        ICell[,] Cells { get; }

    }
}
