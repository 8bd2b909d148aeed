/*
 * Groups the cube, axis and cell descriptions of a result in one object; each part is set once at
 * construction, and none is checked for null.
 */
namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    public class OlapInfo
    {
        public OlapInfo(CubeInfo cubeInfo, AxesInfo axesInfo, CellInfo cellInfo)
        {
            this.CubeInfo = cubeInfo;
            this.AxesInfo = axesInfo;
            this.CellInfo = cellInfo;
        }

        public CubeInfo CubeInfo { get; private set; }

        public AxesInfo AxesInfo { get; private set; }

        public CellInfo CellInfo { get; private set; }
    }
}
