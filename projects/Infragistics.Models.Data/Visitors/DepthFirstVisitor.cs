using System;

namespace Infragistics.Models.Data.Visitors
{
    /// <summary>
    /// Visits objects in the data model graph in a depth-first order, visiting the siblings
    /// of an object before moving on to the child objects.
    /// </summary>
    /// <typeparam name="TArgument">An argument set shared across invocations.</typeparam>
    public class DepthFirstVisitor<TArgument> : DepthFirstVisitorBase<TArgument>
    {
        private readonly Func<DataObject, DataProperty, DataObject, TArgument, VisitorAction> _func;

        /// <summary>
        /// Initializes a new instance of the <see cref="DepthFirstVisitor&lt;TArgument&gt;"/> class.
        /// </summary>
        /// <param name="func">The func.</param>
        public DepthFirstVisitor( Func<DataObject, DataProperty, DataObject, TArgument, VisitorAction> func)
        {
            _func = func;
        }

        /// <summary>
        /// Override to handle visits and determine break conditions.
        /// </summary>
        /// <param name="parent">The parent object or null for the root object.</param>
        /// <param name="property">The property or null for the root object.</param>
        /// <param name="obj">the object being visited.</param>
        protected override VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj, TArgument argument)
        {
            // The callback never receives a null object; Continue lets the walk move on.
            if (obj == null)
            {
                return VisitorAction.Continue;
            }
            // The callback's return decides whether children are visited (Continue), passed over
            // (Skip), or the walk ends (Return).
            return _func(parent, property, obj, argument);
        }
    }
}
