/*
 * Turns a LINQ expression tree into a tree of ExpressionDependency nodes keyed by DataProperty,
 * all under one root. Because the root is a field, calling GetDependencies again on the same
 * instance adds to the earlier results.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Expressions
{
    /// <summary>
    /// Walks an expression tree and gathers the data properties it reads: each member chain
    /// (m.A.B) gives a root dependency on A with a child dependency on B.
    /// </summary>
    internal class ExpressionDependencyVisitor : ExpressionVisitor
    {
        private readonly ExpressionDependency _root = new ExpressionDependency(null);

        public ExpressionDependency[] GetDependencies(Expression expression)
        {
            this.Visit(expression);
            // With no dependency found, an empty array is returned instead of null.
            return this._root.Dependencies ?? new ExpressionDependency[0];
        }

        protected override Expression VisitMember(MemberExpression node)
        {
            var chain = new List<DataProperty>();
            Expression current = node;
            // The walk runs from the outermost member inward. Insert(0) therefore keeps the chain
            // in source order. A member that is not a data property clears what was gathered
            // outside it. For m.A.X.B, B is added, X clears it, and A is added, which leaves [A].
            while (current is MemberExpression member)
            {
                var dataType = DataTypeCatalog.GetDataType(member.Member.DeclaringType, false);
                var property = dataType == null ? null : dataType.GetProperty(member.Member.Name, true, false);
                if (property == null)
                {
                    chain.Clear();
                }
                else
                {
                    chain.Insert(0, property);
                }
                current = member.Expression;
            }

            var dependency = this._root;
            foreach (var property in chain)
            {
                // Each Get call descends one level, so the chain [A, B] ends at the node root→A→B.
                dependency = dependency.Get(property, true);
            }
            // This is the expression below the innermost member, such as a method call. Visiting
            // it picks up member chains nested inside it. For a static member it is null.
            if (current != null)
            {
                this.Visit(current);
            }
            return node;
        }
    }
}
