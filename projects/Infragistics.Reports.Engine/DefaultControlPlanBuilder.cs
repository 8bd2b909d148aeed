/*
 * Builds a data-processing plan for an ordinary report item from the aggregate calls in its
 * bindings. Each error-free parsed binding that contains aggregates sets ConsiderAggregates, and
 * each of its aggregates is sorted by scope. A scope that names a report data source puts the
 * aggregate in that source's bucket of ExternalAggregateExpressions; anything else goes to
 * AggregateExpressions.
 */
using System.Collections.Generic;
using Infragistics.Reports.Expressions;
using System.Linq;

namespace Infragistics.Reports.Engine
{
    internal class DefaultControlPlanBuilder : IReportItemPlanner
    {
        private readonly ReportItem _item;
        private readonly IControlModelManager _controlModel;

        internal DefaultControlPlanBuilder(ReportItem item, IControlModelManager controlModel)
        {
            _item = item;
            _controlModel = controlModel;
        }

        public IDataProcessingScheme GetProcessingPlan()
        {
            var plan = new DataProcessingScheme();
            var fallbackAggregateExpressions = new List<FunctionCallExpression>();
            IDictionary<DataSource, ICollection<FunctionCallExpression>> externalAggregateExpressions
                = new Dictionary<DataSource, ICollection<FunctionCallExpression>>();
            plan.AggregateExpressions = fallbackAggregateExpressions;
            plan.ExternalAggregateExpressions = externalAggregateExpressions;

            foreach (Binding binding in _item.Bindings)
            {
                // Bindings whose expression is not a ParseResult, or that parsed with errors, add
                // nothing to the plan.
                var expression = Binding.GetExpression(binding) as ParseResult;
                if (expression != null)
                {
                    if (!expression.Errors.Any()
                        && expression.AggregateExpressions.Any())
                    {
                        plan.ConsiderAggregates = true;
                        foreach (FunctionCallExpression aggregateExpression in expression.AggregateExpressions)
                        {

                            var scopeResolver = new ScopeResolver(_controlModel.ReportModel.ReportDataSources);
                            // Scope matching is by name, ignoring case, and a null or unmatched
                            // scope gives null here. For example, an aggregate with scope "orders"
                            // lands in the bucket of the data source named "Orders".
                            var dataSource = scopeResolver.Resolve(aggregateExpression.Scope) as DataSource;
                            if (dataSource == null)
                            {
                                fallbackAggregateExpressions.Add(aggregateExpression);
                            }
                            else
                            {
                                ICollection<FunctionCallExpression> list;
                                // The first aggregate for a data source creates its list; later
                                // ones for the same source are appended to that list.
                                if (!externalAggregateExpressions.TryGetValue(dataSource, out list))
                                {
                                    list = externalAggregateExpressions[dataSource] = new List<FunctionCallExpression>();
                                }

                                list.Add(aggregateExpression);
                            }
                        }
                    }
                }
            }
            return plan;
        }
    }
}
