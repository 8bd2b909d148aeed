namespace Infragistics.Reports.Expressions
{
    /// <summary>
    /// The names of the basic types whose values bindings keep typed.
    /// </summary>
    public sealed class BasicTypes
    {
        public static readonly BasicTypes Instance = new BasicTypes();

        private BasicTypes()
        {
        }

        public string SingleTypeName
        {
            get { return typeof(float).FullName; }
        }

        public string DecimalTypeName
        {
            get { return typeof(decimal).FullName; }
        }
    }
}
