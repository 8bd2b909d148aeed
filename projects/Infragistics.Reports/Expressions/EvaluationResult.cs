namespace Infragistics.Reports.Expressions
{
    using System.Collections.Generic;

    /// <summary>
    /// The value of an evaluated expression, or the errors that kept it from one.
    /// </summary>
    public class EvaluationResult
    {
        public EvaluationResult(object value, IEnumerable<string> errors)
        {
            this.Value = value;
            this.Errors = errors;
        }

        public object Value { get; private set; }

        public IEnumerable<string> Errors { get; private set; }
    }
}
