/*
 * Wraps one operand in a prefix operator and takes both flags from the operand.
 */
namespace Infragistics.Reports.Expressions
{
    /// <summary>
    /// Not or minus before an expression.
    /// </summary>
    internal sealed class UnaryExpression : Expression
    {
        public string Operator { get; set; }

        public Expression Operand { get; set; }

        internal override bool ContainsAggregates
        {
            // Operand must be set before either flag is read, because both dereference it.
            get { return this.Operand.ContainsAggregates; }
        }

        public override bool RequiresPostProcessing
        {
            get { return this.Operand.RequiresPostProcessing; }
        }

        public override string ToString()
        {
            // Operator "-" with an operand that prints as 5 gives "- 5".
            return this.Operator + " " + this.Operand;
        }
    }
}
