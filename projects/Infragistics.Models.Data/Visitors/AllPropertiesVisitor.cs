/*
 * Forwards every property value and nested data object, together with the object being written, to
 * one callback before the default VisitorWriter handling runs.
 */
using System;

namespace Infragistics.Models.Data.Visitors
{
    class AllPropertiesVisitor : VisitorWriter
    {
        readonly Func<DataObject, DataProperty, object, VisitorAction> _func;

        public AllPropertiesVisitor(Func<DataObject, DataProperty, object, VisitorAction> func)
        {
            _func = func;
        }

        protected override VisitorAction Visit(DataProperty property, object value)
        {
            var action = _func(VisitedObject, property, value);
            // Only Continue reaches the base handling and its calculated-property check; a Skip or
            // a Return from the callback is passed back as is.
            return (action.IsContinue) ? base.Visit(property, value) : action;
        }

        protected override VisitorAction VisitDataObject(DataProperty property, DataObject dataObject)
        {
            var action = _func(VisitedObject, property, dataObject);
            return (action.IsContinue) ? base.VisitDataObject(property, dataObject) : action;
        }
    }
}
