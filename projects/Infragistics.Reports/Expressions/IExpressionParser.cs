namespace Infragistics.Reports.Expressions
{
    using Infragistics.Reports.Engine;

    /// <summary>
    /// Parses the text of report expressions.
    /// </summary>
    public interface IExpressionParser : IEngineService
    {
        ParseContext ParseContext { get; }

        ParseResult ParseExpression(string expression);

        /// <summary>
        /// Parses <paramref name="expression"/>, written on <paramref name="owner"/> (a binding flag or the definition
        /// object it belongs to).
        /// </summary>
        ParseResult ParseExpression(string expression, object owner);
    }
}
