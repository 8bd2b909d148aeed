namespace Infragistics.Models.Data.Bindings.Evaluation
{
    internal struct DataDependency
    {
        /// <summary>
        /// Treats null and empty alike, so callers can release notification once nothing is left.
        /// </summary>
        public static bool HasDependencies(DataDependencyList dependencies)
        {
            return dependencies != null && dependencies.Count > 0;
        }

        public string MemberName;
        public object Source;

        public DataDependency(string memberName, object source) 
        {
            MemberName = memberName;
            Source = source;
        }

        /// <summary>
        /// Retrieves the dependency struct in a string representation.
        /// </summary>
        /// <returns>A string representation of the dependecy struct.</returns>
        public override string ToString()
        {
            if (Source != null)
            {
                return MemberName + ", " + Source;
            }
            // Empty is decided by Source alone, so an entry with a name but a null Source also
            // prints "Empty".
            return "Empty";
        }

        /// <summary>
        /// Used to clear all internal fields of the instance.
        /// </summary>
        public void Clear ()
        {
            MemberName = null;
            Source = null;
        }

        /// <summary>
        /// Represents an empty instance of the DataDependency struct.
        /// </summary>
        public static DataDependency Empty = new DataDependency(null, null);
    }
}
