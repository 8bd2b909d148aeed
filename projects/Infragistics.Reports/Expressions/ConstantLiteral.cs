namespace Infragistics.Reports.Expressions
{
    using System;
    using System.Globalization;

    /// <summary>
    /// A constant written in an expression: a number, a string, true, false or null.
    /// </summary>
    internal sealed class ConstantLiteral : Literal<object>
    {
        public override string ToString()
        {
            var text = this.Value as string;
            return text != null ? "\"" + text.Replace("\"", "\"\"") + "\"" : this.Value == null ? "null" : Convert.ToString(this.Value, CultureInfo.InvariantCulture);
        }
    }
}
