namespace Infragistics.Reports.Expressions
{
    using System;
    using Infragistics.Reports.Engine;

    /// <summary>
    /// Evaluates parsed expressions, or turns them into LINQ expressions over the records of a data source.
    /// </summary>
    public interface IExpressionEvaluator : IEngineService
    {
        EvaluationResult Evaluate(Expression expression);

        /// <summary>
        /// Turns <paramref name="expression"/> into a lambda over one record of <paramref name="itemType"/>, or over one
        /// group of <paramref name="groupType"/> when <paramref name="isOverGrouping"/> is set.
        /// </summary>
        System.Linq.Expressions.Expression GenerateLinqExpression(Expression expression, Type itemType, Type groupType, bool isOverGrouping);
    }
}
