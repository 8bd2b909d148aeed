/*
 * Interprets parsed expression trees in two ways. Evaluate walks the tree recursively and computes
 * a value at once; it reads fields through the context's data source accessor, or from an explicit
 * record when overRecord is set. GenerateLinqExpression instead builds a LINQ tree whose nodes
 * call the same static helpers Field, Binary, Aggregate and Function, found by reflection, so both
 * paths share one set of operator and function rules. Parts of the tree that do not depend on the
 * record are evaluated once while the tree is generated and embedded as constants. Values travel
 * as object, and numbers are compared and computed as decimal.
 */
namespace Infragistics.Reports.Expressions
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using Infragistics.Reports.Engine;
    using Linq = System.Linq.Expressions;

    /// <summary>
    /// Evaluates report expressions in the session's evaluation context, or turns them into LINQ lambdas over records
    /// (filters, sort and group keys) or over groups of records (group filters and sorting).
    /// </summary>
    [Export(typeof(IEngineService))]
    [ExportMetadata("ServiceType", typeof(IExpressionEvaluator))]
    internal class ExpressionEvaluator : IExpressionEvaluator
    {
        /// <summary>
        /// The helpers are found by name with NonPublic and Static flags, which match their
        /// internal static declarations; after a rename these fields would be null, and only
        /// building a tree would fail.
        /// </summary>
        private static readonly MethodInfo BinaryMethod = typeof(ExpressionEvaluator).GetMethod("Binary", BindingFlags.NonPublic | BindingFlags.Static);
        private static readonly MethodInfo AggregateMethod = typeof(ExpressionEvaluator).GetMethod("Aggregate", BindingFlags.NonPublic | BindingFlags.Static);
        private static readonly MethodInfo FieldMethod = typeof(ExpressionEvaluator).GetMethod("Field", BindingFlags.NonPublic | BindingFlags.Static);
        private static readonly MethodInfo FunctionMethod = typeof(ExpressionEvaluator).GetMethod("Function", BindingFlags.NonPublic | BindingFlags.Static);

        /// <summary>
        /// Supplies the data source accessor, the report-scope items read for Parameters, and the
        /// globals.
        /// </summary>
        private readonly IEvaluationContext _context;

        /// <summary>
        /// MEF uses this constructor; it asks the service model for the IEvaluationContext.
        /// </summary>
        [ImportingConstructor]
        public ExpressionEvaluator(IServiceModelManager serviceModel)
            : this(serviceModel.GetService<IEvaluationContext, IExpressionEvaluator>())
        {
        }

        public ExpressionEvaluator(IEvaluationContext context)
        {
            this._context = context;
        }

        /// <summary>
        /// Every exception is caught and returned as a single error message with a null value, so
        /// this method never throws; on success the error list is empty.
        /// </summary>
        public EvaluationResult Evaluate(Expression expression)
        {
            try
            {
                return new EvaluationResult(this.Evaluate(expression, null, false), Enumerable.Empty<string>());
            }
            catch (Exception e)
            {
                return new EvaluationResult(null, new[] { e.Message });
            }
        }

        /// <summary>
        /// The single lambda parameter x has the group type when isOverGrouping is true and the
        /// item type otherwise.
        /// </summary>
        public Linq.Expression GenerateLinqExpression(Expression expression, Type itemType, Type groupType, bool isOverGrouping)
        {
            var parameter = Linq.Expression.Parameter(isOverGrouping ? groupType : itemType, "x");
            var body = this.Generate(expression, parameter, isOverGrouping);
            // Every generated body is typed object, so a bool result type gets a conversion that
            // lets the lambda serve as a predicate; other result types leave a lambda that returns
            // object.
            if (expression.ResultType != null && expression.ResultType.Type == typeof(bool))
            {
                body = Linq.Expression.Convert(body, typeof(bool));
            }

            return Linq.Expression.Lambda(body, parameter);
        }

        // Evaluates over the current record of the context (record == null), or over a given record.
        private object Evaluate(Expression expression, object record, bool overRecord)
        {
            // The cases are tried in order, and anything that is not a constant, member access,
            // And, binary or unary node is cast to FunctionCallExpression; a cast failure surfaces
            // through the public Evaluate as an error message.
            var constant = expression as ConstantLiteral;
            if (constant != null)
            {
                return constant.Value;
            }

            var access = expression as MemberAccessExpression;
            if (access != null)
            {
                return this.Member(access.Names, record, overRecord);
            }

            // And is handled before general binary nodes and uses C# &&, so its right operand is
            // evaluated only when the left one is true.
            var and = expression as AndExpression;
            if (and != null)
            {
                return ToBool(this.Evaluate(and.LeftOperand, record, overRecord)) && ToBool(this.Evaluate(and.RightOperand, record, overRecord));
            }

            var binary = expression as BinaryExpression;
            if (binary != null)
            {
                return Binary(binary.Operator, this.Evaluate(binary.LeftOperand, record, overRecord), this.Evaluate(binary.RightOperand, record, overRecord));
            }

            var unary = expression as UnaryExpression;
            if (unary != null)
            {
                var operand = this.Evaluate(unary.Operand, record, overRecord);
                // Not negates ToBool of the operand, so Not null gives true. Any other unary
                // operator is computed as 0 - operand through Binary: -5 gives 0m - 5m = -5m, and
                // a null operand gives null.
                return unary.Operator == "Not" ? (object)!ToBool(operand) : Binary("-", 0d, operand);
            }

            var call = (FunctionCallExpression)expression;
            // The set an aggregate runs over depends on the case: over a given record it is that
            // one record, with no accessor it is empty, and otherwise the accessor supplies values
            // across the current data source, or across the named scope when Scope is set.
            if (call.IsAggregate)
            {
                var accessor = this._context.DataSourceAccessor;
                IEnumerable<object> values;
                if (overRecord || accessor == null)
                {
                    values = overRecord ? new[] { record } : Enumerable.Empty<object>();
                }
                else
                {
                    // The first argument is evaluated against each record with overRecord true, so
                    // names resolve through Field on that record; with no argument the record
                    // itself is the value, so Count() counts records.
                    Func<object, object> selector = r => call.Arguments.Length == 0 ? r : this.Evaluate(call.Arguments[0], r, true);
                    values = string.IsNullOrEmpty(call.Scope) ? accessor.GetValues(selector) : accessor.GetValues(selector, call.Scope);
                    return Aggregate(call.FunctionName, values);
                }

                // Example: with no accessor and no record the sequence is empty, so Count gives 0,
                // Sum gives 0m, and Min, Max or the average give null.
                return Aggregate(call.FunctionName, values.Select(r => call.Arguments.Length == 0 ? r : this.Evaluate(call.Arguments[0], r, true)));
            }

            // Ordinary functions get every argument evaluated before Function runs, so both
            // branches of IIf are computed even though only one is returned.
            return Function(call.FunctionName, call.Arguments.Select(a => this.Evaluate(a, record, overRecord)).ToArray());
        }

        /// <summary>
        /// Parameters.X reads report-scope item X and gives null when it is absent, and Globals.X
        /// goes to Global. Any other name is a field path with a leading Fields removed, so
        /// Fields.Customer.Name becomes Customer.Name.
        /// </summary>
        private object Member(string[] names, object record, bool overRecord)
        {
            switch (names[0])
            {
                case "Parameters":
                    ContextItem item;
                    return this._context.GetScopeItems(ContextScope.Report).TryGetValue(names[1], out item) ? item.Value() : null;
                case "Globals":
                    return this.Global(names[1]);
            }

            var field = names[0] == "Fields" ? string.Join(".", names.Skip(1)) : string.Join(".", names);
            if (overRecord)
            {
                return Field(record, field);
            }

            // Without a data source accessor a field reads as null instead of failing.
            return this._context.DataSourceAccessor == null ? null : this._context.DataSourceAccessor.GetValue(field);
        }

        /// <summary>
        /// Only these three names are known; any other name throws, and Evaluate reports that as an
        /// error message.
        /// </summary>
        private object Global(string name)
        {
            var globals = this._context.Globals;
            switch (name)
            {
                case "PageNumber": return globals.CurrentPage;
                case "TotalPages": return globals.TotalPages;
                case "ExecutionTime": return globals.ExecutionStartTime;
            }

            throw new InvalidOperationException("Unknown global '" + name + "'.");
        }

        /// <summary>
        /// Builds the LINQ body recursively from the same node kinds as Evaluate. Anything not
        /// handled below falls to the final constant, which is computed once through the public
        /// Evaluate, so an evaluation error there becomes a null constant and not an exception.
        /// </summary>
        private Linq.Expression Generate(Expression expression, Linq.ParameterExpression parameter, bool isOverGrouping)
        {
            var access = expression as MemberAccessExpression;
            // Parameters and Globals are left out here, so they reach the constant case and are
            // read once while the tree is built.
            if (access != null && access.Names[0] != "Parameters" && access.Names[0] != "Globals")
            {
                var field = access.Names[0] == "Fields" ? string.Join(".", access.Names.Skip(1)) : access.ToString();
                // Over a grouping, a field is read from the group's first element, or from null
                // for an empty group. The element type comes from the group type's second generic
                // argument, so the group type must carry its item type there.
                var record = isOverGrouping ? Linq.Expression.Call(typeof(Enumerable), "FirstOrDefault", new[] { parameter.Type.GetGenericArguments()[1] }, parameter) : (Linq.Expression)parameter;
                return Linq.Expression.Call(FieldMethod, Linq.Expression.Convert(record, typeof(object)), Linq.Expression.Constant(field));
            }

            var and = expression as AndExpression;
            var binary = expression as BinaryExpression;
            if (and != null || binary != null)
            {
                var left = this.Generate(and != null ? and.LeftOperand : binary.LeftOperand, parameter, isOverGrouping);
                var right = this.Generate(and != null ? and.RightOperand : binary.RightOperand, parameter, isOverGrouping);
                // In the generated tree And also becomes a Binary call, so both operands are
                // computed before the call.
                return Linq.Expression.Call(BinaryMethod, Linq.Expression.Constant(and != null ? "And" : binary.Operator), left, right);
            }

            var unary = expression as UnaryExpression;
            if (unary != null)
            {
                var operand = this.Generate(unary.Operand, parameter, isOverGrouping);
                // Not is built as operand = false through Compare: false gives Compare 0 and so
                // true, while a null operand compares as less than false and gives false.
                return unary.Operator == "Not"
                    ? Linq.Expression.Call(BinaryMethod, Linq.Expression.Constant("="), operand, Linq.Expression.Constant(false, typeof(object)))
                    : Linq.Expression.Call(BinaryMethod, Linq.Expression.Constant("-"), Linq.Expression.Constant(0d, typeof(object)), operand);
            }

            var call = expression as FunctionCallExpression;
            if (call != null)
            {
                // An aggregate over a grouping becomes Aggregate over Enumerable.Select of the
                // group with a nested lambda r => value. Its argument is generated with
                // isOverGrouping false, so its fields read from each item r.
                if (call.IsAggregate && isOverGrouping)
                {
                    var itemType = parameter.Type.GetGenericArguments()[1];
                    var item = Linq.Expression.Parameter(itemType, "r");
                    var selector = Linq.Expression.Lambda(call.Arguments.Length == 0 ? (Linq.Expression)Linq.Expression.Convert(item, typeof(object)) : this.Generate(call.Arguments[0], item, false), item);
                    var values = Linq.Expression.Call(typeof(Enumerable), "Select", new[] { itemType, typeof(object) }, parameter, selector);
                    return Linq.Expression.Call(AggregateMethod, Linq.Expression.Constant(call.FunctionName), values);
                }

                // Non-aggregate calls pass their generated arguments to Function as an object
                // array.
                if (!call.IsAggregate)
                {
                    var arguments = call.Arguments.Select(a => this.Generate(a, parameter, isOverGrouping));
                    return Linq.Expression.Call(FunctionMethod, Linq.Expression.Constant(call.FunctionName), Linq.Expression.NewArrayInit(typeof(object), arguments));
                }
            }

            // Constants, parameters and globals (and aggregates over a whole data source) are the same for every record.
            return Linq.Expression.Constant(this.Evaluate(expression).Value, typeof(object));
        }

        /// <summary>
        /// Walks the dotted path one property at a time: for Customer.Name it reads Customer from
        /// the record, then Name from that result; missing properties and null steps are left to
        /// ReportDataSourceAccessor.GetProperty.
        /// </summary>
        internal static object Field(object record, string field)
        {
            foreach (var name in field.Split('.'))
            {
                record = ReportDataSourceAccessor.GetProperty(record, name);
            }

            return record;
        }

        internal static object Binary(string op, object left, object right)
        {
            // Logical, concatenation and comparison operators come first and accept nulls.
            // Convert.ToString turns null into an empty string, so "a" & null gives "a".
            switch (op)
            {
                case "And": return ToBool(left) && ToBool(right);
                case "Or": return ToBool(left) || ToBool(right);
                case "&": return Convert.ToString(left, CultureInfo.CurrentCulture) + Convert.ToString(right, CultureInfo.CurrentCulture);
                case "=": return Compare(left, right) == 0;
                case "<>": return Compare(left, right) != 0;
                case "<": return Compare(left, right) < 0;
                case "<=": return Compare(left, right) <= 0;
                case ">": return Compare(left, right) > 0;
                case ">=": return Compare(left, right) >= 0;
            }

            // From here on the operator is arithmetic, and a null on either side makes the result
            // null.
            if (left == null || right == null)
            {
                return null;
            }

            // + concatenates in the current culture when either side is a string, so "No. " + 5
            // gives "No. 5".
            if (op == "+" && (left is string || right is string))
            {
                return Convert.ToString(left, CultureInfo.CurrentCulture) + Convert.ToString(right, CultureInfo.CurrentCulture);
            }

            // All arithmetic is done in decimal. A double beyond the decimal range throws
            // OverflowException, division by zero throws DivideByZeroException, and any operator
            // not listed, such as Mod, falls to the remainder case: 7 Mod 2 gives 1m.
            var a = Convert.ToDecimal(left, CultureInfo.InvariantCulture);
            var b = Convert.ToDecimal(right, CultureInfo.InvariantCulture);
            switch (op)
            {
                case "+": return a + b;
                case "-": return a - b;
                case "*": return a * b;
                case "/": return a / b;
                default: return a % b;
            }
        }

        internal static object Aggregate(string function, IEnumerable<object> values)
        {
            // Function names match case-insensitively. Count, First and Last use every value,
            // nulls included; Min, Max, Sum and the average use only non-null values, and any name
            // not listed is averaged. Example: 1, null, 4 gives Count 3, Sum 5m and an average of
            // 2.5m. Min and Max use the default comparer on object, so the values must be
            // comparable with one another.
            var list = values.ToList();
            var numbers = list.Where(v => v != null).ToList();
            switch (function.ToLowerInvariant())
            {
                case "count": return list.Count;
                case "first": return list.FirstOrDefault();
                case "last": return list.LastOrDefault();
                case "min": return numbers.Count == 0 ? null : numbers.Min();
                case "max": return numbers.Count == 0 ? null : numbers.Max();
                case "sum": return numbers.Sum(v => Convert.ToDecimal(v, CultureInfo.InvariantCulture));
                default: return numbers.Count == 0 ? null : (object)numbers.Average(v => Convert.ToDecimal(v, CultureInfo.InvariantCulture));
            }
        }

        internal static object Function(string function, object[] arguments)
        {
            // Names match case-insensitively and arguments are read by position. A null argument
            // reads as an empty string in Upper, Lower and Len, so Len(null) gives 0.
            switch (function.ToLowerInvariant())
            {
                case "iif": return ToBool(arguments[0]) ? arguments[1] : arguments[2];
                case "upper": return Convert.ToString(arguments[0], CultureInfo.CurrentCulture).ToUpper(CultureInfo.CurrentCulture);
                case "lower": return Convert.ToString(arguments[0], CultureInfo.CurrentCulture).ToLower(CultureInfo.CurrentCulture);
                case "len": return Convert.ToString(arguments[0], CultureInfo.CurrentCulture).Length;
                case "now": return DateTime.Now;
                case "today": return DateTime.Today;
                // The second argument becomes the format spec: Format(3.5, "0.00") builds
                // "{0:0.00}" and gives 3.50 in a culture that uses a dot as decimal separator.
                case "format": return string.Format(CultureInfo.CurrentCulture, "{0:" + arguments[1] + "}", arguments[0]);
            }

            throw new InvalidOperationException("Unknown function '" + function + "'.");
        }

        /// <summary>
        /// Null counts as false. Other values go through Convert.ToBoolean, so a number is true
        /// when it is non-zero, and a string must read True or False or a FormatException is
        /// thrown.
        /// </summary>
        private static bool ToBool(object value)
        {
            return value != null && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Null sorts before any value and equals only another null.
        /// </summary>
        private static int Compare(object left, object right)
        {
            if (left == null || right == null)
            {
                return left == null ? (right == null ? 0 : -1) : 1;
            }

            // Two numbers of any listed kinds compare as decimal, so an int 2 equals the double
            // 2.0 that the parser produces for the literal 2.
            if (IsNumber(left) && IsNumber(right))
            {
                return Convert.ToDecimal(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(right, CultureInfo.InvariantCulture));
            }

            // Convertible values of different types are converted to the left side's type before
            // comparing, so a date compared with a string parses the string as a date; a failed
            // conversion throws.
            if (left.GetType() != right.GetType() && left is IConvertible && right is IConvertible)
            {
                right = Convert.ChangeType(right, left.GetType(), CultureInfo.InvariantCulture);
            }

            return Comparer.Default.Compare(left, right);
        }

        /// <summary>
        /// Only these seven types count as numbers here; others, such as uint, take the conversion
        /// path in Compare.
        /// </summary>
        private static bool IsNumber(object value)
        {
            return value is int || value is long || value is double || value is decimal || value is float || value is short || value is byte;
        }
    }
}
