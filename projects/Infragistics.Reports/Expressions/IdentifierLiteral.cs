namespace Infragistics.Reports.Expressions
{
    /// <summary>
    /// A name in an expression: a field, a parameter, a global, or a scope (Fields, Parameters, Globals).
    /// </summary>
    internal sealed class IdentifierLiteral : Literal<string>
    {
    }
}
