/*
 * Returns the dependency tree of an expression by running a new ExpressionDependencyVisitor over
 * it on each call, with nothing cached between calls.
 */
using Infragistics.Models.Data;
using System;
using System.Linq.Expressions;


namespace Infragistics.Prototypes.Model.Expressions
{
    internal static class ExpressionDependencyResolver
    {
        public static ExpressionDependency[] GetDependencies<TModel, TResult>(Expression<Func<TModel, TResult>> expression)
        {
            var visitor = new ExpressionDependencyVisitor();
            return visitor.GetDependencies(expression);
        }
    }
}
