namespace Infragistics.Reports.Expressions
{
    using System.Collections.Generic;

    /// <summary>
    /// The outcome of parsing an expression: the expression, the aggregate calls in it, and the errors.
    /// </summary>
    public class ParseResult
    {
        public ParseResult(Expression expression, IEnumerable<FunctionCallExpression> aggregateExpressions, IEnumerable<ParseError> errors)
        {
            this.Expression = expression;
            this.AggregateExpressions = aggregateExpressions;
            this.Errors = errors;
        }

        public Expression Expression { get; private set; }

        public IEnumerable<FunctionCallExpression> AggregateExpressions { get; private set; }

        public IEnumerable<ParseError> Errors { get; private set; }
    }

    /// <summary>
    /// An error found while parsing an expression.
    /// </summary>
    public class ParseError
    {
        public ParseError(string message, int position)
        {
            this.Message = message;
            this.Position = position;
        }

        public string Message { get; private set; }

        public int Position { get; private set; }
    }
}
