using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

// This file contains internal and public visitors for visiting data objects. These include "visiting"
// child objects as well as property values.
//
// INFO ABOUT terminology in method names:
// DepthFirst - in data object hierarchies, visit each object and all of its property objects,
// then visit each of their property objects, etc.
// BreadthFirst - in data object hierarchies, visit each object, and then to the next level
// visit each of those objects' property objects, then go to the next level and visit each object.
//

namespace Infragistics.Models.Data.Visitors
{
    /// <summary>
    /// Static class for visiting every object in a data obejct hierarchy as well as all property objects.
    /// </summary>
    /// 
    public static class DataVisitor
    {
        /// <summary>
        /// Visit the specified property in the hierarchy of the specified object and invoke
        /// a function at each point for each object. Passing a function that returns true
        /// returns that value and halts the iteration.
        /// </summary>
        /// <param name="obj">Object at the root of the hierarchy. Cannot be null.</param>
        /// <param name="property">Property to visit, cannot be null</param>
        /// <param name="function">Function to execute at each visit. Cannot be null</param>
        /// <returns>The first property value for which the function returns true, otherwise null.</returns>
        public static object VisitProperty(DataObject obj, DataProperty property, Func<DataObject, object, bool> function)
        {
            // The property is compared with == against each visited property. Values, collections
            // and child objects reached through it are offered to the function together with the
            // object that owns them. The first true ends the walk.
            DataContract.NotNull(obj, "obj");
            DataContract.NotNull(function, "function");

            FindByPropertyVisitorWriter visitor = new FindByPropertyVisitorWriter(property, function);

            // A null result means either that nothing matched or that the matching value was
            // itself null. Return(null) still counts as a result, but its Result is null.
            return visitor.Find(obj);
        }

        /// <summary>
        /// Visit all child data objects in the given hierarchy that are selected by the visitParent function.
        /// </summary>
        /// <param name="obj">Obejct at the root of the hierarchy. Cannot be null.</param>
        /// <param name="selector">Another data property pointing to a child data object (or null. if the function returns true, then the curren object is visited. Cannot be null.</param>
        /// <param name="function">Function to invoke on the data object if the vistParent function is true.</param>
        public static void Visit(DataObject obj, Func<DataProperty, DataObject, bool> selector, Action<DataObject> function)
        {
            DataContract.NotNull(obj, "obj");
            DataContract.NotNull(function, "function");

            // Each object is offered at most once, so cycles end. The selector only decides
            // whether the function runs; children of a rejected object are still walked.
            DepthFirstCycleVisitor visitor = new DepthFirstCycleVisitor(selector);
            visitor.Visit(obj, function);
        }

        /// <summary>
        /// Visit all child data objects in the given hierarchy including primitive members (including enum, string)
        /// directly or via the visitor delegate.
        /// </summary>
        /// <param name="obj">Object at the root of the hierarchy. Cannot be null.</param>
        /// <param name="function">Callback function to invoke on each object hierarchy</param>
        public static object VisitAll(DataObject obj, Func<DataObject, DataProperty, object, VisitorAction> function)
        {
            DataContract.NotNull(obj, "obj");
            DataContract.NotNull(function, "function");

            // The root is offered first with a null parent and a null property, so the callback
            // must accept nulls there. Skip on the root visits nothing further and yields null.
            VisitorAction action = function(null, null, obj);
            if (action == VisitorAction.Continue)
            {
                // We use a special visitor which must be used for internal visitors. This allows derived DataTypes
                // from being visited/written.
                AllPropertiesVisitor visitor = new AllPropertiesVisitor(function);
                // The object writes its properties into the visitor, and the visitor descends into
                // child objects and collections as they are written.
                obj.Write(visitor);
                // Only a Return answer yields a value; a walk that ends on Skip or Continue yields
                // null.
                return (visitor.Action.IsResult) ? visitor.Action.Result : null;
            }

            return (action.IsResult) ? action.Result : null;
        }

        /// <summary>
        /// Visit all child data obejcts in the given object hierarchy via the visitor delegate.
        /// </summary>
        /// <param name="obj">Object at the root of the hierarchy. Cannot be null.</param>
        /// <param name="function">Callback function to invoke on each object hierarchy. Cannot be null.</param>
        public static object Visit(DataObject obj, Func<DataObject, DataProperty, DataObject, VisitorAction> function)
        {
            DataContract.NotNull(obj, "obj");
            DataContract.NotNull(function, "function");

            DepthFirstVisitor visitor = new DepthFirstVisitor();
            return visitor.Visit(obj, function);
        }

        /// <summary>
        /// Filter the specified object hierarchy using the specified predicate.
        /// </summary>
        public static IEnumerable<T> Filter<T>(this DataObject obj, Func<DataObject, DataProperty, object, bool> predicate, Func<DataObject, DataProperty, object, T> selector)
            where T : class
        {
            DataContract.NotNull(obj, "obj");
            DataContract.NotNull(selector, "selector");

            // The predicate is also called for the root, with a null owner and a null property.
            // The collected matches pass through Distinct, so a selector result produced more than
            // once is reported once.
            return new FilterVisitorWriter<T>(predicate, selector).Filter(obj);
        }

        /// <summary>
        /// Search the specified object hierarchy for the specified object.
        /// </summary>
        public static TResult Find<TResult>(DataObject obj, Func<TResult, bool> predicate) where TResult : class
        {
            DataContract.NotNull(obj, "obj");
            DataContract.NotNull(predicate, "predicate");

            // The result is the first object in depth-first order that is a TResult and passes the
            // predicate.
            return new FindVisitor<TResult>().Visit(obj, predicate) as TResult;
        }

        /// <summary>
        /// Get all objects of the hierarchy in a breadth-first search.
        /// </summary>
        public static IEnumerable<DataObject> GetObjectsBreadthFirst(DataObject obj)
        {
            DataContract.NotNull(obj, "obj");

            return BreadthFirstEnumerateVisitor.EnumerateObjects(obj);
        }

        /// <summary>
        /// Get all objects of the hierarchy.
        /// </summary>
        public static IEnumerable<DataObject> GetObjects(this DataObject obj)
        {
            DataContract.NotNull(obj, "obj");
            // By default, objects that can be reached only through calculated properties are left
            // out.
            return GetObjects(obj, property => property.IsCalculated);
        }

        /// <summary>
        /// Get all objects of the hierarchy.
        /// </summary>
        public static IEnumerable<DataObject> GetObjects(this DataObject obj, Func<DataProperty, bool> ignoreProperties)
        {
            DataContract.NotNull(obj, "obj");

            // The returned sequence is the visitor's seen set, so its order is a HashSet's order,
            // not the order of the walk.
            return EnumerateVisitor.EnumerateObjects(obj, ignoreProperties);
        }

        // Visit an object (and it's children, and children of children via a depth-first visit) and invoke
        // the function on the parent, property and child.
        internal static object Visit(DataObject parent, DataProperty property, DataObject obj, Func<DataObject, DataProperty, DataObject, VisitorAction> function)
        {
            DataContract.NotNull(parent, "parent");
            DataContract.NotNull(obj, "obj");
            DataContract.NotNull(function, "function");
            DataContract.Requires(property == null || parent != null, "property == null || parent != null");
            DepthFirstVisitor visitor = new DepthFirstVisitor();
            return visitor.Visit(parent, property, obj, function);
        }



        /// <summary>
        /// Visitor that iterates depth first of the object hierarchy and invokes the callback function for each
        /// object it hierarchy. If the function returns true, then the current object is visited. Objects that
        /// were already seen are skipped.
        /// </summary>
        class DepthFirstCycleVisitor : DepthFirstVisitorBase<Action<DataObject>>
        {
            readonly HashSet<DataObject> _seen;
            readonly Func<DataProperty, DataObject, bool> _selector;

            public DepthFirstCycleVisitor(Func<DataProperty, DataObject, bool> selector)
            {
                _seen = new HashSet<DataObject>();
                _selector = selector;
            }

            protected override VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj, Action<DataObject> function)
            {
                if (obj != null)
                {
                    // Add returns false for an object already met, and Skip keeps the walk from
                    // descending into it a second time.
                    if (!_seen.Add(obj))
                    {
                        return VisitorAction.Skip;
                    }

                    // Invoke the selector, and if true visit this object, otherwise continue on
                    if (_selector(property, obj))
                    {
                        function(obj);
                    }
                }

                return VisitorAction.Continue;
            }
        }

        /// <summary>
        /// Visitor that visits all data objects depth first and invokes the callback for each of them.
        /// </summary>
        class DepthFirstVisitor : DepthFirstVisitorBase<Func<DataObject, DataProperty, DataObject, VisitorAction>>
        {
            protected override VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj, Func<DataObject, DataProperty, DataObject, VisitorAction> function)
            {
                if (obj == null)
                {
                    return VisitorAction.Continue;
                }

                // Visit the current object
                return function(parent, property, obj);
            }
        }

        class BreadthFirstVisitor : BreadthFirstVisitorBase<Func<DataObject, VisitorAction>>
        {
            protected override VisitorAction OnVisit(DataObject obj, Func<DataObject, VisitorAction> function)
            {
                if (obj == null)
                {
                    return VisitorAction.Continue;
                }

                // Visit the current object
                return function(obj);
            }
        }

        /// <summary>
        /// Visitor that finds the first object of the given type that matches the predicate.
        /// </summary>
        class FindVisitor<T> : DepthFirstVisitorBase<Func<T, bool>> where T : class
        {
            readonly HashSet<DataObject> _visited = new HashSet<DataObject>();

            protected override VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj, Func<T, bool> argument)
            {
                // Nulls and repeats are skipped. A null predicate accepts the first object of type
                // T.
                if (obj == null || !_visited.Add(obj))
                {
                    return VisitorAction.Skip;
                }

                T typedObject = obj as T;
                if (typedObject != null)
                {
                    if (argument == null || argument(typedObject))
                    {
                        return VisitorAction.Return(typedObject);
                    }
                }

                return VisitorAction.Continue;
            }
        }

        class EnumerateVisitor : DepthFirstVisitorBase<object>
        {
            readonly Func<DataProperty, bool> _ignoreProperties;
            HashSet<DataObject> _seen;

            EnumerateVisitor(Func<DataProperty, bool> ignoreProperties)
            {
                _ignoreProperties = ignoreProperties;
                _seen = new HashSet<DataObject>();
            }

            public static IEnumerable<DataObject> EnumerateObjects(DataObject root, Func<DataProperty, bool> ignoreProperties)
            {
                EnumerateVisitor visitor = new EnumerateVisitor(ignoreProperties);
                visitor.Visit(root, null);

                return visitor._seen;
            }

            protected override VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj, object argument)
            {
                // The ignore test runs before Add. An object first reached through an ignored
                // property is therefore not marked as seen, and is still recorded if it is reached
                // later through another property. The root has a null property, so it always
                // passes.
                if (obj == null || (_ignoreProperties != null && property != null && _ignoreProperties(property)) || !_seen.Add(obj))
                {
                    return VisitorAction.Skip;
                }

                return VisitorAction.Continue;
            }
        }

        class BreadthFirstEnumerateVisitor : BreadthFirstVisitorBase<object>
        {
            readonly HashSet<DataObject> _seen;

            BreadthFirstEnumerateVisitor()
            {
                _seen = new HashSet<DataObject>();
            }

            /// <summary>
            /// As with EnumerateVisitor, the set is returned, so the result order is not the
            /// breadth-first order.
            /// </summary>
            public static IEnumerable<DataObject> EnumerateObjects(DataObject root)
            {
                BreadthFirstEnumerateVisitor visitor = new BreadthFirstEnumerateVisitor();
                visitor.Visit(root, null);

                return visitor._seen;
            }

            protected override VisitorAction OnVisit(DataObject obj, object argument)
            {
                if (obj == null || !_seen.Add(obj))
                {
                    return VisitorAction.Skip;
                }

                return VisitorAction.Continue;
            }
        }

        // Special visitor type to visit derived types and write 'base' types to check types.
        class FindByPropertyVisitorWriter : VisitorWriter
        {
            readonly DataProperty _property;
            readonly Func<DataObject, object, bool> _selector;
            readonly HashSet<DataObject> _seen = new HashSet<DataObject>();

            public FindByPropertyVisitorWriter(DataProperty property, Func<DataObject, object, bool> selector)
            {
                _property = property;
                _selector = selector;
            }

            public object Find(DataObject model)
            {
                VisitorAction action = VisitDataObject(null, model);
                return (action.IsResult) ? action.Result : null;
            }

            /// <summary>
            /// Properties other than the target fall through to the base rules, which skip
            /// calculated properties.
            /// </summary>
            protected override VisitorAction Visit(DataProperty property, object value)
            {
                if (_property == property)
                {
                    if (_selector(VisitedObject, value))
                    {
                        return VisitorAction.Return(value);
                    }
                }

                return base.Visit(property, value);
            }

            protected override VisitorAction VisitCollection(DataProperty property, IDataCollection collection)
            {
                if (_property == property)
                {
                    if (_selector(VisitedObject, collection))
                    {
                        return VisitorAction.Return(collection);
                    }
                }

                return base.VisitCollection(property, collection);
            }

            protected override VisitorAction VisitDataObject(DataProperty property, DataObject dataObject)
            {
                if (_property == property)
                {
                    if (_selector(VisitedObject, dataObject))
                    {
                        return VisitorAction.Return(dataObject);
                    }
                }

                // An object reached again is not walked a second time; this also ends cycles.
                if (!_seen.Add(dataObject))
                {
                    return VisitorAction.Skip;
                }

                return base.VisitDataObject(property, dataObject);
            }
        }

        // Special visitor type to visit derived types and write 'base' types to check types.
        class FilterVisitorWriter<T> : VisitorWriter
            where T : class
        {
            readonly HashSet<DataObject> _seen;
            readonly Func<DataObject, DataProperty, object, bool> _predicate;
            readonly Func<DataObject, DataProperty, object, T> _selector;
            List<T> _matches;

            public FilterVisitorWriter(Func<DataObject, DataProperty, object, bool> predicate, Func<DataObject, DataProperty, object, T> selector)
            {
                _seen = new HashSet<DataObject>();
                _selector = selector;
                _predicate = predicate;
                _matches = new List<T>();
            }

            /// <summary>
            /// The root is offered with a null owner and a null property.
            /// </summary>
            public IEnumerable<T> Filter(DataObject model)
            {
                VisitDataObject(null, model);
                return _matches.Distinct();
            }

            protected override VisitorAction Visit(DataProperty property, object value)
            {
                if (_predicate(VisitedObject, property, value))
                {
                    _matches.Add(_selector(VisitedObject, property, value));
                }

                return base.Visit(property, value);
            }

            protected override VisitorAction VisitCollection(DataProperty property, IDataCollection collection)
            {
                if (_predicate(VisitedObject, property, collection))
                {
                    _matches.Add(_selector(VisitedObject, property, collection));
                }

                // If we found a null collection, return skip
                if (collection == null)
                {
                    return VisitorAction.Skip;
                }

                // Otherwise, call base to visit all children.
                return base.VisitCollection(property, collection);
            }

            protected override VisitorAction VisitDataObject(DataProperty property, DataObject dataObject)
            {
                // If we have already seen this object
                if (!_seen.Add(dataObject))
                {
                    return VisitorAction.Skip;
                }

                if (_predicate(VisitedObject, property, dataObject))
                {
                    _matches.Add(_selector(VisitedObject, property, dataObject));
                }

                return base.VisitDataObject(property, dataObject);
            }
        }
    }
}
