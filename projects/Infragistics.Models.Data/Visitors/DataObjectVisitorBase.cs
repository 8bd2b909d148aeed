using System;

namespace Infragistics.Models.Data.Visitors
{
    /// <summary>
    /// Walks a tree of data objects depth first: each object is passed to <see cref="VisitDataObject"/>,
    /// whose base implementation goes on with the data objects and collections held by its properties
    /// (calculated properties excepted) and with the items of a collection.
    /// </summary>
    public abstract class DataObjectVisitorBase
    {
        private readonly ChildrenVisitor _children;

        protected DataObjectVisitorBase()
        {
            _children = new ChildrenVisitor(this);
        }

        /// <summary>
        /// Visits the specified object and, through <see cref="VisitDataObject"/>, its children.
        /// </summary>
        /// <param name="obj">The root of the tree to visit.</param>
        public void Visit(DataObject obj)
        {
            if (obj != null)
                VisitDataObject(null, obj);
        }

        /// <summary>
        /// Visits a data object. Overrides call the base method to visit the object's children.
        /// </summary>
        /// <param name="property">The property holding the object; null for the root.</param>
        /// <param name="obj">The object to visit.</param>
        protected virtual void VisitDataObject(DataProperty property, DataObject obj)
        {
            _children.Visit(obj);

            // The items keep the property the collection was reached through.
            var collection = obj as IDataCollection;
            if (collection != null)
            {
                for (int i = 0; i < collection.Count; i++)
                {
                    var item = collection[i] as DataObject;
                    if (item != null)
                        VisitDataObject(property, item);
                }
            }
        }

        private sealed class ChildrenVisitor : DataObjectPropertiesVisitor
        {
            private readonly DataObjectVisitorBase _owner;

            public ChildrenVisitor(DataObjectVisitorBase owner)
            {
                _owner = owner;
            }

            protected override VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj)
            {
                // A calculated property may lead back to the parent, so it is not followed.
                if (obj != null && !property.IsCalculated)
                    _owner.VisitDataObject(property, obj);

                return VisitorAction.Continue;
            }
        }
    }
}
