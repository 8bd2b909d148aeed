/*
 * Renders label conditions as the two arguments of an MDX Filter call. The first argument is the
 * member set of the first label condition's level. The second is a parenthesized test on the
 * current member's caption in that condition's hierarchy, one comparison per label condition.
 * Comparisons are joined by OR, or by AND when a condition belongs to an And group. Expressions
 * that are not label conditions are skipped. Values become double-quoted literals with embedded
 * quotes doubled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infragistics.Olap.Data;

namespace Infragistics.Olap.Xmla
{
    internal class MdxLabelFilterWrapper : FilterExpressionWrapper
    {
        public MdxLabelFilterWrapper(IEnumerable<IFilterExpression> filterExpressions, ILevel level)
            : base(filterExpressions, level)
        {
        }

        public override string GetMdxExpression()
        {
            var expBuilder = new StringBuilder();
            // With no label condition the result is null, and the builder's StringBuilder.Append
            // then adds nothing for it.
            var firstLabelFilter = GetFilterExpressions().OfType<LabelConditionExpression>().FirstOrDefault();
            if (firstLabelFilter == null)
            {
                return null;
            }

            // The member set comes from the first label condition's level, not from this wrapper's
            // Level.
            expBuilder.Append(firstLabelFilter.Level.UniqueName + ".MEMBERS, " + System.Environment.NewLine);
            expBuilder.Append("(" + System.Environment.NewLine);
            bool isFirstPartAdded = false;
            foreach (var filterExpression in this.GetFilterExpressions())
            {
                var labelFilter = filterExpression as LabelConditionExpression;
                if (labelFilter != null)
                {
                    // The joining operator comes from the current expression's own group. It is
                    // AND only for a LogicalFilterExpressionGroup with And, and OR otherwise,
                    // including when there is no group.
                    if (isFirstPartAdded)
                    { 
                        string logicalOperator = "OR";
                        var group = filterExpression.Group as LogicalFilterExpressionGroup;
                        if (group != null && group.Operator == LogicalFilterExpressionGroupOperator.And)
                        {
                            logicalOperator = "AND";
                        }

                        expBuilder.Append(System.Environment.NewLine + logicalOperator + System.Environment.NewLine);
                    }

                    expBuilder.Append(" " + GetExpressionPart(labelFilter) + " ");
                    isFirstPartAdded = true;
                }
            }

            expBuilder.Append(")" + System.Environment.NewLine);

            return expBuilder.ToString();
        }

        private string GetExpressionPart(LabelConditionExpression labelConditionExpression)
        {
            // Every condition reads Values[0], and the between forms also read Values[1].
            var filterValue = labelConditionExpression.Values[0];
            var literalValue = EscapeStringLiteral(filterValue);
            // For hierarchy [Product].[Category] this yields
            // "[Product].[Category].CurrentMember.Member_Caption".
            string levelCaptionExpression = string.Format("{0}.CurrentMember.Member_Caption", labelConditionExpression.Level.ParentHierarchy.UniqueName);
            var condition = labelConditionExpression.Condition;
            switch (condition)
            {
                // Between and NotBetween compare the caption against the first and second values as bounds.
                case LabelFilterCondition.Between:
                    return string.Format("({0} >= \"{1}\" AND {0} <= \"{2}\")", levelCaptionExpression, literalValue, EscapeStringLiteral(labelConditionExpression.Values[1]));
                case LabelFilterCondition.NotEqual:
                    return string.Format("{0} {2} \"{1}\"", levelCaptionExpression, literalValue, "<>");
                case LabelFilterCondition.Equal:
                    return string.Format("{0} {2} \"{1}\"", levelCaptionExpression, literalValue, "=");
                case LabelFilterCondition.BeginsWith:
                    string leftFunction = "Left";
                    // Length uses the unescaped value. For a"b (3 characters), this gives
                    // Left(caption, 3) = "a""b", and that MDX literal denotes the same 3
                    // characters.
                    return string.Format("{4}({0}, {1}) {3} \"{2}\"", levelCaptionExpression, filterValue.Length, literalValue, "=", leftFunction);
                case LabelFilterCondition.EndsWith:
                    string rightFunction = "Right";
                    return string.Format("{4}({0}, {1}) {3} \"{2}\"", levelCaptionExpression, filterValue.Length, literalValue, "=", rightFunction);
                case LabelFilterCondition.NotBeginsWith:
                    string leftFunctionNotEquals = "Left";
                    return string.Format("{4}({0}, {1}) {3} \"{2}\"", levelCaptionExpression, filterValue.Length, literalValue, "<>", leftFunctionNotEquals);
                case LabelFilterCondition.NotEndsWith:
                    string rightFunctionNotEquals = "Right";
                    return string.Format("{4}({0}, {1}) {3} \"{2}\"", levelCaptionExpression, filterValue.Length, literalValue, "<>", rightFunctionNotEquals);
                case LabelFilterCondition.GreaterThan:
                    return string.Format("{0} {2} \"{1}\"", levelCaptionExpression, literalValue, ">");
                case LabelFilterCondition.GreaterThanOrEqualTo:
                    return string.Format("{0} {2} \"{1}\"", levelCaptionExpression, literalValue, ">=");
                case LabelFilterCondition.LessThan:
                    return string.Format("{0} {2} \"{1}\"", levelCaptionExpression, literalValue, "<");
                case LabelFilterCondition.LessThanOrEqualTo:
                    return string.Format("{0} {2} \"{1}\"", levelCaptionExpression, literalValue, "<=");
                case LabelFilterCondition.NotBetween:
                    // True when the caption lies strictly below the first bound or strictly above
                    // the second.
                    return string.Format("({0} < \"{1}\" OR {0} > \"{2}\")", levelCaptionExpression, literalValue, EscapeStringLiteral(labelConditionExpression.Values[1]));
                case LabelFilterCondition.Contains:
                    // Instr returns the 1-based match position or 0, so "> 0" means the value
                    // occurs in the caption.
                    return string.Format("{3}(1, {0}, \"{1}\") {2} 0", levelCaptionExpression, literalValue, ">", "Instr");
                case LabelFilterCondition.Equalscontains:
                    // Compares the Instr result with 0, so this condition is true when the value
                    // does not occur in the caption.
                    return string.Format("{3}(1, {0}, \"{1}\") {2} 0", levelCaptionExpression, literalValue, "=", "Instr");
                default:
                    // Any other condition throws, and the message includes the enum name.
                    throw new NotSupportedException(string.Format("Expression condition {0} is not supported.", Enum.GetName(typeof(LabelFilterCondition), labelConditionExpression.Condition)));
            }
        }

        private static string EscapeStringLiteral(string value)
        {
            // A null value passes through unchanged. Otherwise each double quote is doubled, so
            // say "x" becomes say ""x"".
            return value == null ? value : value.Replace("\"", "\"\"");
        }
    }
}
