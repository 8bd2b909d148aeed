using System;

namespace Infragistics.Models.Data.Visitors
{
    /// <summary>
    /// Visitor that allows the caller to determine if a visited object should be visited further
    /// </summary>
    public class DataObjectVisitor : DataObjectVisitorBase
    {
        /// <summary>
        /// The function is stored as given; a null function is not rejected here and would fail on
        /// the first visited object.
        /// </summary>
        private readonly Func<DataObjectVisitor, DataObject, bool> _visitFunc;

        /// <summary>
        /// Creates a new DataObjectVisitor
        /// </summary>
        /// <param name="visitFunc">Function passed a visitor and an object. The visitor stops when the function returns False</param>
        public DataObjectVisitor(Func<DataObjectVisitor, DataObject, bool> visitFunc)
        {
            _visitFunc = visitFunc;
        }

        /// <summary>
        /// Gets the visiting function
        /// </summary>
        public Func<DataObjectVisitor, DataObject, bool> VisitFunc
        {
            get { return _visitFunc; }
        }

        /// <summary>
        /// Visits a data object
        /// </summary>
        /// <param name="property">Owning property</param>
        /// <param name="obj">Object to visit</param>
        protected override void VisitDataObject(DataProperty property, DataObject obj)
        {
            // Returning false skips this object's children only; the visitor stays usable and
            // siblings are still visited through the base walk.
            if (VisitFunc(this, obj))
            {
                // Descent into the object's properties happens only through the base call, so the
                // function sees each object before its children.
                base.VisitDataObject(property, obj);
            }
        }
    }
}
