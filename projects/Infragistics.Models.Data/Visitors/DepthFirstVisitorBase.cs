/*
 * Walks a data object graph depth first, with derived classes deciding for each object in OnVisit.
 * On Continue, the nested property visitor walks the object's properties and feeds each non-null
 * child object back into VisitInternal, and then the data-object items of a collection are visited
 * too. A Return result unwinds the recursion and becomes Visit's return value, while Skip leaves
 * that object's children unvisited. The base keeps no record of visited objects, so repeated or
 * cyclic references end only through what OnVisit returns.
 */
namespace Infragistics.Models.Data.Visitors
{
    public abstract class DepthFirstVisitorBase<TArgument>
    {
        readonly DepthFirstDataPropertyVisitor<TArgument> _dataPropertyVisitor;

        protected DepthFirstVisitorBase()
        {
            _dataPropertyVisitor = new DepthFirstDataPropertyVisitor<TArgument>(this);
        }

        public object Visit(DataObject obj, TArgument argument)
        {
            DataContract.NotNull(obj, "obj");
            OnPrepareVisit(obj, argument);
            // The root is visited with no parent and no property.
            VisitorAction action = VisitInternal(null, null, obj, argument);
            return (action.IsResult) ? action.Result : null;
        }

        public object Visit(DataObject parent, DataProperty property, DataObject obj, TArgument argument)
        {
            DataContract.NotNull(obj, "obj");

            OnPrepareVisit(obj, argument);
            VisitorAction action = VisitInternal(parent, property, obj, argument);
            return (action.IsResult) ? action.Result : null;
        }

        /// <summary>
        /// This hook runs once per walk, before the root's OnVisit, and does nothing by default.
        /// </summary>
        protected virtual void OnPrepareVisit(DataObject obj, TArgument argument)  { }

        // When a new object is encountered, call this to visit an object's children
        VisitorAction VisitInternal(DataObject parent, DataProperty property, DataObject obj, TArgument argument)
        {
            VisitorAction action = OnVisit(parent, property, obj, argument);
            if (action == VisitorAction.Continue)
            {
                action = _dataPropertyVisitor.Visit(obj, argument);
                // A Return from the properties stops here, while a Skip or Continue still lets a
                // collection's items be visited.
                if (!action.IsResult)
                {
                    // if this is a collection, iterate through objects in the collection
                    IDataCollection collection = obj as IDataCollection;
                    if (collection != null)
                    {
                        for (int i = 0; i < collection.Count; i++)
                        {
                            DataObject item = collection[i] as DataObject;
                            if (item != null)
                            {
                                // Items are reported with the collection as parent and the
                                // property that led to the collection.
                                action = VisitInternal(obj, property, item, argument);
                                if (action.IsResult)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // The answer of the last visited item may be passed back here; Visit turns anything
            // but a Return into null.
            return action;
        }

        protected abstract VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj, TArgument argument);

        class DepthFirstDataPropertyVisitor<TVisitorArgument> : DataObjectPropertiesVisitor<TVisitorArgument>
        {
            readonly DepthFirstVisitorBase<TVisitorArgument> _visitor;

            public DepthFirstDataPropertyVisitor(DepthFirstVisitorBase<TVisitorArgument> visitor)
            {
                _visitor = visitor;
            }

            protected override VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj, TVisitorArgument argument)
            {
                // A null child is passed over without calling OnVisit.
                if (obj == null)
                {
                    return VisitorAction.Continue;
                }

                return _visitor.VisitInternal(parent, property, obj, argument);
            }
        }
    }
}
