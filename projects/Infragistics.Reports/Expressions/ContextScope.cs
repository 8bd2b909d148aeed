namespace Infragistics.Reports.Expressions
{
    using System;

    /// <summary>
    /// The scopes of names that an evaluation context holds.
    /// </summary>
    public enum ContextScope
    {
        /// <summary>
        /// The report's parameters.
        /// </summary>
        Report
    }

    /// <summary>
    /// A name of an evaluation context with the function that gives its current value.
    /// </summary>
    public class ContextItem
    {
        public ContextItem(string name, Func<object> value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; private set; }

        public Func<object> Value { get; private set; }
    }
}
