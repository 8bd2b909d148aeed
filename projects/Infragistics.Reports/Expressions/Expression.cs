namespace Infragistics.Reports.Expressions
{
    /// <summary>
    /// A node of a parsed report expression.
    /// </summary>
    public abstract class Expression
    {
        /// <summary>
        /// Gets or sets the type of the value the expression yields.
        /// </summary>
        internal ReflectionType ResultType { get; set; }

        /// <summary>
        /// Gets whether the expression holds aggregate function calls.
        /// </summary>
        internal abstract bool ContainsAggregates { get; }

        /// <summary>
        /// Gets whether the expression can be evaluated only once the pages are known (page numbers).
        /// </summary>
        public virtual bool RequiresPostProcessing
        {
            get { return false; }
        }
    }
}
