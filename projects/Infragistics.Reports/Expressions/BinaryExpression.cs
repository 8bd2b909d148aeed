namespace Infragistics.Reports.Expressions
{
    /// <summary>
    /// An operator between two expressions: arithmetic (+ - * / Mod), concatenation (&amp;), comparison (= &lt;&gt; &lt;
    /// &lt;= &gt; &gt;=) or Or.
    /// </summary>
    internal sealed class BinaryExpression : Expression
    {
        public string Operator { get; set; }

        public Expression LeftOperand { get; set; }

        public Expression RightOperand { get; set; }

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
            return "(" + this.LeftOperand + " " + this.Operator + " " + this.RightOperand + ")";
        }
    }
}
