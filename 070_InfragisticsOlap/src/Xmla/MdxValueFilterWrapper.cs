/*
 * Renders value conditions as an MDX boolean expression for a Filter call. Each
 * ValueConditionExpression becomes "<measure> <operator> <value>", and the between forms take two
 * values joined by AND. Conditions are joined by OR, or by AND when the condition belongs to an
 * And group. Other expressions are skipped, and with none the result is an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infragistics.Olap.Data;

namespace Infragistics.Olap.Xmla
{
    internal class MdxValueFilterWrapper : ValueFilterExpressionWrapper
    {
        public MdxValueFilterWrapper(IEnumerable<IFilterExpression> filterExpressions, ILevel level, IMeasure measure)
            : base(filterExpressions, level, measure)
        {
        }

        public override string GetMdxExpression()
        {
            var expBuilder = new StringBuilder();
            bool isFirstPartAdded = false;
            foreach (var filterExpression in this.GetFilterExpressions())
            {
                var valueFilter = filterExpression as ValueConditionExpression;
                if (valueFilter != null)
                {
                    if (isFirstPartAdded)
                    {
                        string logicalOperator = "OR";
                        var group = filterExpression.Group as LogicalFilterExpressionGroup;
                        // The operator is AND only for a LogicalFilterExpressionGroup with And;
                        // otherwise, including when there is no group, it is OR.
                        if (group != null && group.Operator == LogicalFilterExpressionGroupOperator.And)
                        {
                            logicalOperator = "AND";
                        }

                        expBuilder.Append(System.Environment.NewLine + logicalOperator + System.Environment.NewLine);
                    }

                    // Uses each condition's own measure, not the Measure passed to the wrapper.
                    expBuilder.Append(valueFilter.Measure.UniqueName);
                    expBuilder.Append(" " + GetUnaryOperator(valueFilter.Condition) + " ");

                    if (valueFilter.Condition == ValueFilterCondition.Between ||
                        valueFilter.Condition == ValueFilterCondition.NotBetween)
                    {
                        // Values are appended as text without quoting. Between 10 and 20 on
                        // [Measures].[Sales] gives "[Measures].[Sales] BETWEEN 10 AND 20".
                        expBuilder.Append(valueFilter.Values[0] + " AND " + valueFilter.Values[1]);
                    }
                    else
                    {
                        expBuilder.Append(valueFilter.Values[0]);
                    }

                    isFirstPartAdded = true;
                }
            }

            return expBuilder.ToString();
        }

        /// <summary>
        /// Maps each supported condition to its MDX operator text; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string GetUnaryOperator(ValueFilterCondition valueFilterCondition)
        {
            switch (valueFilterCondition)
            {
                case ValueFilterCondition.Between:
                    return "BETWEEN";
                case ValueFilterCondition.NotEquals:
                    return "<>";
                case ValueFilterCondition.Equals:
                    return "=";
                case ValueFilterCondition.GreaterThan:
                    return ">";
                case ValueFilterCondition.GreaterThanOrEqualTo:
                    return ">=";
                case ValueFilterCondition.LessThan:
                    return "<";
                case ValueFilterCondition.LessThanOrEqualTo:
                    return "<=";
                case ValueFilterCondition.NotBetween:
                    return "NOT BETWEEN";
                default:
                    throw new ArgumentOutOfRangeException("valueFilterCondition");
            }
        }
    }
}
