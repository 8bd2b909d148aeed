/*
 * Orders report parameters so that a parameter whose valid values come from a data source linked
 * to another parameter sorts after that parameter. Pairs with no such link compare equal, so the
 * sort used decides their order.
 */
namespace Infragistics.Reports.Engine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Infragistics.Reports.Expressions;

    /// <summary>
    /// Orders the parameters of a report so that a parameter comes after those that the query of its values' data
    /// source refers to.
    /// </summary>
    internal class ParameterComparer : IComparer<Reports.Parameter>
    {
        private readonly IEnumerable<DataSource> _dataSources;
        private readonly IEvaluationContext _evaluationContext;

        public ParameterComparer(IEnumerable<DataSource> dataSources, IEvaluationContext evaluationContext)
        {
            this._dataSources = dataSources;
            this._evaluationContext = evaluationContext;
        }

        public int Compare(Reports.Parameter x, Reports.Parameter y)
        {
            // A result of 1 puts x after y. If Region's values data source depends on Country,
            // Compare(Region, Country) is 1 and Country sorts first.
            return this.DependsOn(x, y) ? 1 : this.DependsOn(y, x) ? -1 : 0;
        }

        private bool DependsOn(Reports.Parameter parameter, Reports.Parameter other)
        {
            // A parameter compared with itself, or one without a values data source, depends on
            // nothing.
            if (parameter == other || parameter.ValidValues == null || parameter.ValidValues.DataSourceReference == null)
            {
                return false;
            }

            // Passes other's name and the name of parameter's values data source to
            // CheckIfDataSourceCausesRecursion, with a fresh parse context and an empty parameter
            // array, and takes its answer as the dependency.
            return Utilities.CheckIfDataSourceCausesRecursion(other.Name, new ParseContext(this._evaluationContext), new Reports.Parameter[0], this._dataSources, parameter.ValidValues.DataSourceReference.DataSourceName);
        }
    }
}
