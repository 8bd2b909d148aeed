using System;

namespace Infragistics.Models.Data.Visitors
{
    /// <summary>
    /// Provides a convential implementation of a breadth-first visitor.
    /// </summary>
    /// <typeparam name="TArgument">The type of the argument that will be provided along the visitor.</typeparam>
    /// <remarks>
    /// <para>
    /// This class is an algorithmic implementation of a breadth-first search.
    /// </para>
    /// </remarks>
    public class BreadthFirstVisitor<TArgument> : BreadthFirstVisitorBase<TArgument>
    {
        private readonly Func<DataObject, TArgument, VisitorAction> _func;

        /// <summary>
        /// Initializes an instance of <see cref="BreadthFirstVisitor"/>.
        /// </summary>
        /// <param name="func">Function invoked for every single <c>DataObject</c> in the hierarchy.</param>
        public BreadthFirstVisitor(Func<DataObject, TArgument, VisitorAction> func)
        {
            // Not checked for null; a null func fails on the first visited object.
            _func = func;
        }

        /// <summary>
        /// Evaluates the function and returns its value.
        /// </summary>
        /// <param name="obj">Data object that is being visited.</param>
        /// <param name="argument">The argument.</param>
        /// <returns>Value of the evaluated function.</returns>
        protected override VisitorAction OnVisit(DataObject obj, TArgument argument)
        {
            // The returned action decides whether the object's children are queued or skipped, or
            // whether the walk ends with a result.
            return _func(obj, argument);
        }
    }
}
