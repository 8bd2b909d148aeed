/*
 * Holds one Cell element of cell data: its CellOrdinal attribute and each child element as a name
 * and value property.
 */
using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    public class Cell
    {
        public const string TagName = "Cell";
        public const string CellOrdinalAttribute = "CellOrdinal"; 
        public const string PropertyNameValue = "Value";
        public const string PropertyNameFormattedValue = "FmtValue";

        /// <summary>
        /// Deserializer casts the CellOrdinal attribute to int before calling this, so a missing or
        /// non-numeric attribute fails first.
        /// </summary>
        public Cell(int cellOrdinal, IEnumerable<XmlaProperty> properties)
        {
            CellOrdinal = cellOrdinal;
            Properties = properties;
        }

        public int CellOrdinal { get; private set; }

        public IEnumerable<XmlaProperty> Properties { get; private set; }
    }
}
