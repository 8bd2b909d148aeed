namespace Infragistics.Reports.Expressions
{
    /// <summary>
    /// The logical conjunction of two expressions.
    /// </summary>
    internal sealed class AndExpression : Expression
    {
        public Expression LeftOperand { get; set; }

        public Expression RightOperand { get; set; }

        /// <summary>
        /// Gets or sets whether the right operand is skipped when the left one is false.
        /// </summary>
        public bool ShortCircuit { get; set; }

        internal override bool ContainsAggregates
        {
            get { return this.LeftOperand.ContainsAggregates || this.RightOperand.ContainsAggregates; }
        }

        public override bool RequiresPostProcessing
        {
            get { return this.LeftOperand.RequiresPostProcessing || this.RightOperand.RequiresPostProcessing; }
        }

        public override string ToString()
        {
            return "(" + this.LeftOperand + " And " + this.RightOperand + ")";
        }
    }
}
