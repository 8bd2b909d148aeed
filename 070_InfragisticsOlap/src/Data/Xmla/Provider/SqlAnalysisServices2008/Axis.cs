/*
 * Represents one Axis element, with its name attribute and the set types under it; Deserializer
 * fills SetTypes with one Tuples entry per Tuples child.
 */
using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    public class Axis
    {
        public const string TagName = "Axis";
        public const string NameAttribute = "name";

        public Axis(string name, IEnumerable<ISetType> setTypes)
        {
            Name = name;
            SetTypes = setTypes;
        }

        public string Name { get; private set; }

        public IEnumerable<ISetType> SetTypes { get; private set; }
    }
}
