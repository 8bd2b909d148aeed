/*
 * Holds the axes read from the Axes element of a multidimensional result, as built by
 * Deserializer.GetAxes.
 */
using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    public class Axes
    {
        public const string TagName = "Axes";

        public Axes(IEnumerable<Axis> axesCollection)
        {
            AxesCollection = axesCollection;
        }

        public IEnumerable<Axis> AxesCollection { get; private set; }
    }
}
