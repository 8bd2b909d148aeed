/*
 * Subclasses call ParseFilters, ParseSortExpressions and ParseGroup. Each runs the control model's
 * expression parser against the report item and turns every parser error into the matching engine
 * error. ParseGroup walks a group tree depth-first and records every group name in ValidGroupNames
 * as it goes. The results are lists, so parsing happens immediately rather than when the errors
 * are enumerated.
 */
namespace Infragistics.Reports.Engine
{
    using System.Collections.Generic;
    using System.Linq;
    using Infragistics.Reports.Expressions;

    /// <summary>
    /// The base of the validators of items that filter, sort or group data: parses those expressions, keeping the
    /// errors against the item.
    /// </summary>
    internal abstract class GroupValidatorBase
    {
        private readonly ReportItem _reportItem;
        private readonly IControlModelManager _controlModel;

        protected GroupValidatorBase(ReportItem reportItem, IControlModelManager controlModel)
        {
            this._reportItem = reportItem;
            this._controlModel = controlModel;
        }

        protected IEnumerable<EngineError> ParseFilters(IEnumerable<Filter> filters)
        {
            // Every parser error of a filter yields one InvalidFilterEngineError holding the
            // filter expression; the parser's message is not kept.
            return filters.SelectMany(filter => this.Parse(filter.FilterExpression, error => new InvalidFilterEngineError(filter.FilterExpression, this._reportItem))).ToList();
        }

        protected IEnumerable<EngineError> ParseSortExpressions(IEnumerable<SortExpression> sortExpressions)
        {
            // Sort errors keep the parser's message along with the expression.
            return sortExpressions.SelectMany(sort => this.Parse(sort.Expression, error => new ParseExpressionEngineError(sort.Expression, error, this._reportItem))).ToList();
        }

        /// <summary>
        /// Gets the names of the groups parsed so far, which rows and sections may name.
        /// </summary>
        protected HashSet<string> ValidGroupNames { get; } = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);

        protected IEnumerable<EngineError> ParseGroup(Group group)
        {
            var errors = new List<EngineError>();
            // The name is added before the children are parsed, so a parent's name is already
            // valid while they are checked. Matching ignores case, so "Sales" and "sales" are the
            // same group.
            this.ValidGroupNames.Add(group.Name);
            // A detail group may have no group expressions; any other group needs at least one.
            if (!group.IsDetail && !group.GroupExpressions.Any())
            {
                errors.Add(new InvalidGroupWithoutGroupExpressions(group.Name, this._reportItem));
            }

            // Errors come out in this order: the missing-expression error, expression errors,
            // filter errors, sort errors, then each child's errors in turn.
            foreach (var groupExpression in group.GroupExpressions)
            {
                errors.AddRange(this.Parse(groupExpression.Expression, error => new ParseExpressionEngineError(groupExpression.Expression, error, this._reportItem)));
            }

            errors.AddRange(this.ParseFilters(group.Filters));
            errors.AddRange(this.ParseSortExpressions(group.SortExpressions));
            foreach (var child in group.Children)
            {
                errors.AddRange(this.ParseGroup(child));
            }

            return errors;
        }

        private IEnumerable<EngineError> Parse(string expression, System.Func<string, EngineError> toError)
        {
            // A null expression is parsed as an empty string, so the parser never receives null.
            return this._controlModel.Parser.ParseExpression(expression ?? string.Empty, this._reportItem).Errors.Select(error => toError(error.Message));
        }
    }
}
