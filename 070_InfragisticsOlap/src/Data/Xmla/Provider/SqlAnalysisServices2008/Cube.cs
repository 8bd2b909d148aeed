/*
 * Records a cube's name and the times its data and its schema were last updated; all three are set
 * once at construction.
 */
using System;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    public class Cube
    {
        public Cube(string cubeName, DateTime lastDataUpdate, DateTime lastSchemaUpdate)
        {
            CubeName = cubeName;
            LastDataUpdate = lastDataUpdate;
            LastSchemaUpdate = lastSchemaUpdate;
        }

        public string CubeName { get; private set; }

        public DateTime LastDataUpdate { get; private set; }

        public DateTime LastSchemaUpdate { get; private set; }
    }
}
