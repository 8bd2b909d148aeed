namespace Infragistics.Reports.Expressions
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A call of a function of the expression language; an aggregate (Sum, Count, ...) works over the records of its
    /// scope (a data source name, or the current group when empty).
    /// </summary>
    public class FunctionCallExpression : Expression
    {
        private static readonly string[] Aggregates = { "Sum", "Count", "Avg", "Min", "Max", "First", "Last" };

        public FunctionCallExpression(string functionName, IEnumerable<Expression> arguments, string scope)
        {
            this.FunctionName = functionName;
            this.Arguments = arguments.ToArray();
            this.Scope = scope ?? string.Empty;
        }

        public string FunctionName { get; private set; }

        public Expression[] Arguments { get; private set; }

        public string Scope { get; private set; }

        public bool IsAggregate
        {
            get { return Aggregates.Contains(this.FunctionName, System.StringComparer.OrdinalIgnoreCase); }
        }

        internal override bool ContainsAggregates
        {
            get { return this.IsAggregate || this.Arguments.Any(a => a.ContainsAggregates); }
        }

        public override bool RequiresPostProcessing
        {
            get { return this.Arguments.Any(a => a.RequiresPostProcessing); }
        }

        public override string ToString()
        {
            return this.FunctionName + "(" + string.Join(", ", this.Arguments.Select(a => a.ToString())) + (this.Scope.Length > 0 ? ", \"" + this.Scope + "\"" : string.Empty) + ")";
        }
    }
}
