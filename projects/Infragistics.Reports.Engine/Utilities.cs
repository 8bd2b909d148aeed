namespace Infragistics.Reports.Engine
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Infragistics.Reports.Expressions;

    /// <summary>
    /// Helpers of the engine: page ranges, parameter references in expressions, and trees.
    /// </summary>
    internal static class Utilities
    {
        /// <summary>
        /// Reads a page range ("3", "2-5") of 1-based page numbers; false when it can't be read or lies outside 1..totalPages.
        /// </summary>
        internal static bool RetrieveFromAndToBoundariesFromPageRange(string range, int totalPages, out int from, out int to)
        {
            from = to = 0;
            var parts = range.Split('-');
            if (parts.Length > 2 || !int.TryParse(parts[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out from))
            {
                return false;
            }

            if (parts.Length == 1)
            {
                to = from;
            }
            else if (!int.TryParse(parts[1].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out to))
            {
                return false;
            }

            return 1 <= from && from <= to && to <= totalPages;
        }

        /// <summary>
        /// Gets the parameter references (Parameters.Name...) of an expression, each without the Parameters prefix.
        /// </summary>
        internal static IEnumerable<MemberAccessExpression> GetParametersMemberAccessExpression(Expression expression)
        {
            var access = expression as MemberAccessExpression;
            if (access != null)
            {
                var names = access.Members.OfType<IdentifierLiteral>().ToList();
                if (names.Count > 1 && names[0].Value == "Parameters")
                {
                    yield return new MemberAccessExpression(names.Skip(1));
                }

                yield break;
            }

            foreach (var child in Children(expression))
            {
                foreach (var reference in GetParametersMemberAccessExpression(child))
                {
                    yield return reference;
                }
            }
        }

        /// <summary>
        /// Tells whether the values of parameter <paramref name="parameterName"/>, read from data source
        /// <paramref name="dataSourceName"/>, depend on the parameter itself through the query parameters of that data
        /// source (directly or through other parameters read from data sources).
        /// </summary>
        internal static bool CheckIfDataSourceCausesRecursion(string parameterName, IEvaluationContext context, IEnumerable<Reports.Parameter> parameters, IEnumerable<DataSource> dataSources, string dataSourceName)
        {
            var visited = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var pending = new Queue<string>(new[] { dataSourceName });
            while (pending.Count > 0)
            {
                var dataSource = dataSources.FirstOrDefault(ds => string.Equals(ds.Name, pending.Dequeue(), StringComparison.OrdinalIgnoreCase));
                if (dataSource == null || !visited.Add(dataSource.Name))
                {
                    continue;
                }

                foreach (var queryParameter in dataSource.Parameters)
                {
                    var result = new ExpressionParser(context).ParseExpression(queryParameter.Value);
                    foreach (var reference in result.Errors.Any() ? Enumerable.Empty<MemberAccessExpression>() : GetParametersMemberAccessExpression(result.Expression))
                    {
                        var name = ((IdentifierLiteral)reference.Members[0]).Value;
                        if (string.Equals(name, parameterName, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }

                        var parameter = parameters.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
                        if (parameter != null && parameter.ValidValues != null && parameter.ValidValues.DataSourceReference != null)
                        {
                            pending.Enqueue(parameter.ValidValues.DataSourceReference.DataSourceName);
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gets an item and all the items under it, depth first.
        /// </summary>
        internal static IEnumerable<T> Flatten<T>(this T root, Func<T, IEnumerable<T>> children)
        {
            yield return root;
            foreach (var item in children(root).SelectMany(child => child.Flatten(children)))
            {
                yield return item;
            }
        }

        /// <summary>
        /// Reads a color of the report model: #AARRGGBB, #RRGGBB, or a color name; black when it can't be read.
        /// </summary>
        internal static System.Drawing.Color ParseColor(string value)
        {
            var text = (value ?? string.Empty).Trim();
            if (text.StartsWith("#", System.StringComparison.Ordinal))
            {
                uint argb;
                if (uint.TryParse(text.Substring(1), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out argb))
                {
                    return System.Drawing.Color.FromArgb(text.Length == 7 ? (int)(argb | 0xFF000000) : (int)argb);
                }
            }

            var named = System.Drawing.Color.FromName(text);
            return named.IsKnownColor ? System.Drawing.Color.FromArgb(named.ToArgb()) : System.Drawing.Color.Black;
        }

        /// <summary>
        /// Gets the operands and arguments of an expression.
        /// </summary>
        internal static IEnumerable<Expression> Children(Expression expression)
        {
            var and = expression as AndExpression;
            var binary = expression as BinaryExpression;
            var unary = expression as UnaryExpression;
            var call = expression as FunctionCallExpression;
            return and != null ? new[] { and.LeftOperand, and.RightOperand }
                : binary != null ? new[] { binary.LeftOperand, binary.RightOperand }
                : unary != null ? new[] { unary.Operand }
                : call != null ? call.Arguments
                : Enumerable.Empty<Expression>();
        }
    }
}
