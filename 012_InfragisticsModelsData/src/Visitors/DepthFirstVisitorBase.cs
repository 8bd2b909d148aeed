namespace Infragistics.Models.Data.Visitors
{
    /// <summary>
    /// Visits objects in a depth-first order, searching the siblings
    /// of an object before moving on to the children objects.
    /// </summary>
    /// <typeparam name="TArgument">The type of the argument passed to each visit.</typeparam>
    public abstract class DepthFirstVisitorBase<TArgument>
    {
        /// <summary>
        /// Routes each child object found while enumerating properties back into this visitor, so
        /// children follow the same Continue, Skip and Return rules as the root.
        /// </summary>
        private class DepthFirstDataPropertyVisitor<TVisitorArgument> : DataObjectPropertiesVisitor<TVisitorArgument>
        {
            private readonly DepthFirstVisitorBase<TVisitorArgument> _visitor;

            public DepthFirstDataPropertyVisitor(DepthFirstVisitorBase<TVisitorArgument> visitor)
            {
                this._visitor = visitor;
            }

            protected override VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj, TVisitorArgument argument)
            {
                // A null property value has nothing to visit; Continue lets the walk go on to the
                // next property.
                if (obj == null)
                {
                    return VisitorAction.Continue;
                }

                return this._visitor.VisitInternal(parent, property, obj, argument);
            }
        }

        private readonly DepthFirstVisitorBase<TArgument>.DepthFirstDataPropertyVisitor<TArgument> _dataPropertyVisitor;

        /// <summary>
        /// Initializes a new instance of the <see cref="DepthFirstVisitorBase&lt;TArgument&gt;"/> class.
        /// </summary>
        protected DepthFirstVisitorBase()
        {
            this._dataPropertyVisitor = new DepthFirstDataPropertyVisitor<TArgument>(this);
        }

        /// <summary>
        /// Visits the object graph starting at the given root object.
        /// </summary>
        /// <param name="obj">The root data object of the graph to visit.</param>
        /// <param name="argument">The argument.</param>
        public object Visit(DataObject obj, TArgument argument)
        {
            DataContract.NotNull(obj, "obj");
            this.OnPrepareVisit(obj, argument);
            // The root is visited with a null parent and a null property.
            VisitorAction result = this.VisitInternal(null, null, obj, argument);
            // A Return(null) cannot be told apart from finding nothing, since both give null here.
            if (result.IsResult == false)
            {
                return null;
            }
            return result.Result;
        }

        /// <summary>
        /// Called when starting to visit an object.
        /// </summary>
        protected virtual void OnPrepareVisit(DataObject obj, TArgument argument)
        {
        }

        private VisitorAction VisitInternal(DataObject parent, DataProperty property, DataObject obj, TArgument argument)
        {
            VisitorAction result = this.OnVisit(parent, property, obj, argument);
            // Continue and Skip carry the same NoResult value, so only reference identity tells
            // them apart. Skip and any Return leave the children unvisited.
            if (object.ReferenceEquals(result, VisitorAction.Continue))
            {
                result = this._dataPropertyVisitor.Visit(obj, argument);
                if (result.IsResult == false)
                {
                    // Collection items are visited after the collection's own properties. The
                    // collection is their parent and the property that led to it is passed on. The
                    // loop stops at the first result, and items that are not DataObject are passed
                    // over.
                    IDataCollection collection = obj as IDataCollection;
                    if (collection != null)
                    {
                        for (int i = 0; i < collection.Count; i++)
                        {
                            DataObject itemObject = collection[i] as DataObject;
                            if (itemObject != null)
                            {
                                result = this.VisitInternal(obj, property, itemObject, argument);
                                if (result.IsResult)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Override to handle visits and determine break conditions.
        /// </summary>
        /// <param name="parent">The parent object or null for the root object.</param>
        /// <param name="property">The property or null for the root object.</param>
        /// <param name="obj">the object being visited.</param>
        protected abstract VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj, TArgument argument);
    }
}
