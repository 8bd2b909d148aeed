/*
 * Holds the cells read from a CellData element, in document order, as returned by
 * Deserializer.GetCellData.
 */
using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    public class CellData
    {
        public const string TagName = "CellData";

        public CellData(IEnumerable<Cell> cells)
        {
            Cells = cells;
        }

        public IEnumerable<Cell> Cells { get; private set; }
    }
}
