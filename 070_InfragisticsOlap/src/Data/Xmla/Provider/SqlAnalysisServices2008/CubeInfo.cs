/*
 * Wraps the sequence of cubes a result describes, each with its name and update times.
 */
using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    public class CubeInfo
    {
        public CubeInfo(IEnumerable<Cube> cubes)
        {
            Cubes = cubes;
        }

        public IEnumerable<Cube> Cubes { get; private set; }
    }
}
