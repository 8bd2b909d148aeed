using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data.Visitors
{
    /// <summary>
    /// A class for visiting each of the nodes in a data object graph.
    /// </summary>
    public static class DataVisitor
    {
        /// <summary>
        /// Searches for the presence of a serializable property across an object graph.
        /// </summary>
        /// <param name="obj">The root object of the graph to search for.</param>
        /// <param name="property">The property.</param>
        /// <param name="function">The function.</param>
        /// <returns> An object from the graph; the containing object if the property belongs to an object in the tree, 
        /// the value of the property if it is a value property, or null if it is not found.
        /// </returns>
        public static object VisitProperty(DataObject obj, DataProperty property, Func<DataObject, object, bool> function)
        {
            DataContract.NotNull(obj, "obj");
            DataContract.NotNull(function, "function");

            // The writer reports only the first match. Once it holds a result, every later write
            // is ignored, so the rest of the graph is not examined.
            FindByPropertyVisitorWriter writer = new FindByPropertyVisitorWriter(property, function);
            return writer.Find(obj);
        }

        /// <summary>
        /// Visits all objects in the graph.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="selector">A function to determine if the object itself should be visited.</param>
        /// <param name="function">A function to perform.</param>
        public static void Visit(DataObject obj, Func<DataProperty, DataObject, bool> selector, Action<DataObject> function)
        {
            DataContract.NotNull(obj, "obj");
            DataContract.NotNull(function, "function");

            // The set is local to this call, so the shared static visitor keeps no state between
            // calls. An object reachable through several paths or a cycle reaches the selector
            // once. Returning Skip for a repeat also stops descent into its children, which is
            // what ends cycles.
            HashSet<DataObject> visited = new HashSet<DataObject>();
            DataVisitor._NoArgumentsDepthFirstVisitor.Visit(
                obj,
                (parent, property, item) =>
                {
                    // Skip any object that has been seen before
                    if (visited.Add(item) == false)
                    {
                        return VisitorAction.Skip;
                    }
                    // Objects the selector rejects are still descended into; the selector only
                    // decides whether function runs for that object.
                    if (selector(property, item))
                    {
                        function(item);
                    }
                    return VisitorAction.Continue;
                });
        }

        /// <summary>
        /// Visits all objects in the graph until the function returns a non-null value.
        /// </summary>
        /// <param name="obj">The root object of the graph to search for.</param>
        /// <param name="function">A function to perform on each object in the tree.  If it returns a value other than NoResult, the search stops and that value is returned.</param>
        public static object Visit(DataObject obj, Func<DataObject, DataProperty, DataObject, VisitorAction> function)
        {
            DataContract.NotNull(obj, "obj");
            DataContract.NotNull(function, "function");

            // No visited set is kept on this path. On a graph with cycles the function must return
            // Skip for objects it has already seen, or the walk does not end.
            return DataVisitor._NoArgumentsDepthFirstVisitor.Visit(obj, function);
        }

        /// <summary>
        /// Visits all objects in the graph until the function returns a non-null value.
        /// </summary>
        /// <param name="obj">The root object of the graph to search for.</param>
        /// <param name="function">A function to perform on each object in the tree.  If it returns a value other than NoResult, the search stops and that value is returned.</param>
        public static object DepthFirstVisit(DataObject obj, Func<DataObject, DataProperty, DataObject, VisitorAction> function)
        {
            DataContract.NotNull(obj, "obj");
            DataContract.NotNull(function, "function");

            return DataVisitor._NoArgumentsDepthFirstVisitor.Visit(obj, function);
        }

        /// <summary>
        /// Visits all objects in the graph until the function returns a non-null value, searching first through any collections associated with the current object.
        /// If no function returns a value, continues searching deeper to child objects.
        /// </summary>
        /// <param name="obj">The root object of the graph to search for.</param>
        /// <param name="argument">An argument to pass to each function invocation.</param>
        /// <param name="function">A function to perform on each object in the tree.  If it returns a value other than NoResult, the search stops and that value is returned.</param>
        public static TResult BreadthFirstVisit<TArgument, TResult>(DataObject obj, TArgument argument, Func<DataObject, TArgument, VisitorAction> function)
        {
            DataContract.NotNull(obj, "obj");
            DataContract.NotNull(function, "function");

            BreadthFirstVisitor<TArgument> visitor = new BreadthFirstVisitor<TArgument>(function);
            object result = visitor.Visit(obj, argument);
            // A search that finds nothing yields null. Casting null to a non-nullable value type
            // throws, so TResult should be a reference or nullable type unless a result is
            // certain.
            return (TResult)result;
        }

        /// <summary>
        /// Visits all objects in the graph until the function returns a non-null value.
        /// </summary>
        /// <typeparam name="TResult">The type of the result.</typeparam>
        /// <param name="obj">The object.</param>
        /// <param name="function">The function.</param>
        /// <returns></returns>
        public static TResult BreadthFirstVisit<TResult>(DataObject obj, Func<DataObject, VisitorAction> function)
        {
            // Gives null when nothing is found, so the same rule on TResult applies.
            return (TResult)DataVisitor._NoArgumentsBreadthFirstVisitor.Visit(obj, function);
        }

        /// <summary>
        /// Visits all objects in the graph until the function returns a non-null value.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="function">The function.</param>
        public static void BreadthFirstVisit(DataObject obj, Func<DataObject, VisitorAction> function)
        {
            DataContract.NotNull(obj, "obj");
            DataContract.NotNull(function, "function");
            DataVisitor._NoArgumentsBreadthFirstVisitor.Visit(obj, function);
        }

        /// <summary>
        /// Filters the contents of a root data object.
        /// </summary>
        /// <typeparam name="T">The type of object to search for.</typeparam>
        /// <param name="obj">The root object of the graph to search for.</param>
        /// <param name="predicate">The predicate for determining whether a matching object or value should be returned.</param>
        /// <param name="selector">Transforms all elements in the filtered stream using the defined callback.</param>
        /// <returns>A (possibly empty) collection of objects (or values) that match the predicate.</returns>
        public static IEnumerable<T> Filter<T>(DataObject obj, Func<DataObject, DataProperty, object, bool> predicate, Func<DataObject, DataProperty, object, T> selector)
            where T : class
        {
            DataContract.NotNull(obj, "obj");
            DataContract.NotNull(selector, "selector");

            // The predicate is called for every value, collection and object. For the root it
            // receives a null containing object and a null property.
            FilterVisitorWriter<T> writer = new FilterVisitorWriter<T>(predicate, selector);
            return writer.Filter(obj);
        }

        /// <summary>
        /// Finds the first matching object within an object graph.
        /// </summary>
        /// <typeparam name="TResult">The type of object to search for.</typeparam>
        /// <param name="obj">The root object of the graph to search for.</param>
        /// <param name="predicate">The predicate for determining whether a matching object should be returned.</param>
        /// <returns>The first matching object, or null if no matching object was found.</returns>
        public static TResult Find<TResult>(DataObject obj, Func<TResult, bool> predicate)
            where TResult : class
        {
            DataContract.NotNull(obj, "obj");
            DataContract.NotNull(predicate, "predicate");

            // Returns the first object in depth-first order that is a TResult and satisfies the
            // predicate. Objects of other types are still descended into.
            return (TResult)new FindVisitor<TResult>().Visit(obj, predicate);
        }

        /// <summary>
        /// Gets all of the objects that are part of the object graph.
        /// </summary>
        /// <param name="obj">The root object from which to start the search.</param>
        /// <returns>A collection containing all of the objects found in the object graph.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Method is not a property of data object.")]
        public static IEnumerable<DataObject> GetObjectsBreadthFirst(DataObject obj)
        {
            DataContract.NotNull(obj, "obj");
            // The returned set holds every reachable object once, the root included. HashSet
            // enumeration order is not the visiting order.
            return BreadthFirstEnumerateVisitor.EnumerateObjects(obj);
        }

        /// <summary>
        /// Gets all of the objects that are part of the object graph.
        /// </summary>
        /// <param name="obj">The root object from which to start the search.</param>
        /// <returns>A collection containing all of the objects found in the object graph.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Method is not a property of data object.")]
        public static IEnumerable<DataObject> GetObjects(DataObject obj)
        {
            DataContract.NotNull(obj, "obj");
            // Calculated properties are ignored by default, so objects reachable only through them
            // are left out.
            return GetObjects(obj, property => property.IsCalculated);
        }

        /// <summary>
        /// Gets all of the objects that are part of the object graph.
        /// </summary>
        /// <param name="obj">The root object from which to start the search.</param>
        /// <param name="ignoreProperties">A function to determine if the object itself should be visited.</param>
        /// <returns>A collection containing all of the objects found in the object graph.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Method is not a property of data object.")]
        public static IEnumerable<DataObject> GetObjects(DataObject obj, Func<DataProperty, bool> ignoreProperties)
        {
            DataContract.NotNull(obj, "obj");
            // Objects are gathered into a set during a depth-first walk, and that set itself is
            // returned.
            return EnumerateVisitor.EnumerateObjects(obj, ignoreProperties);
        }

        /// <summary>
        /// Shared by all callers. It holds only the forwarding delegate, and each call passes its
        /// own function as the argument.
        /// </summary>
        private static readonly DepthFirstVisitor<Func<DataObject, DataProperty, DataObject, VisitorAction>> _NoArgumentsDepthFirstVisitor =
            new DepthFirstVisitor<Func<DataObject, DataProperty, DataObject, VisitorAction>>(OnNoArgumentVisitorVisit);

        private static readonly BreadthFirstVisitor<Func<DataObject, VisitorAction>> _NoArgumentsBreadthFirstVisitor =
            new BreadthFirstVisitor<Func<DataObject, VisitorAction>>(OnNoArgumentVisitorVisit);

        /// <summary>
        /// Adapts the argument-taking visitor callback: the caller's function travels as the visit
        /// argument and is simply invoked.
        /// </summary>
        private static VisitorAction OnNoArgumentVisitorVisit(DataObject parent, DataProperty property, DataObject obj, Func<DataObject, DataProperty, DataObject, VisitorAction> function)
        {
            return function(parent, property, obj);
        }

        private static VisitorAction OnNoArgumentVisitorVisit(DataObject obj, Func<DataObject, VisitorAction> function)
        {
            return function(obj);
        }

        private class FindVisitor<T> : DepthFirstVisitorBase<Func<T, bool>> where T : class
        {
            private readonly HashSet<DataObject> _visited = new HashSet<DataObject>();

            protected override VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj, Func<T, bool> argument)
            {
                // Skipping a repeat keeps cycles from recursing forever and stops a second walk of
                // shared subtrees. The set belongs to this visitor instance, and each Find call
                // creates a new instance.
                if (obj == null || _visited.Add(obj) == false)
                {
                    // Also if we've visited this object...Skip and continue on
                    return VisitorAction.Skip;
                }

                T typedObject = obj as T;
                if (typedObject != null)
                {
                    // A null predicate accepts the first object of the right type.
                    if (argument == null || argument(typedObject))
                    {
                        return VisitorAction.Return(typedObject);
                    }
                }

                return VisitorAction.Continue;
            }
        }

        private class EnumerateVisitor : DepthFirstVisitorBase<object>
        {
            private readonly HashSet<DataObject> _seen;
            private readonly Func<DataProperty, bool> _ignoreProperties;

            private EnumerateVisitor(Func<DataProperty, bool> ignoreProperties)
            {
                this._ignoreProperties = ignoreProperties;
                this._seen = new HashSet<DataObject>();
            }

            public static IEnumerable<DataObject> EnumerateObjects(DataObject root, Func<DataProperty, bool> ignoreProperties)
            {
                EnumerateVisitor visitor = new EnumerateVisitor(ignoreProperties);
                visitor.Visit(root, null);
                return visitor._seen;
            }

            protected override VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj, object argument)
            {
                // The root has a null property and is never ignored. Add is evaluated last, so an
                // object first met through an ignored property is not marked as seen and can still
                // be collected through another path.
                if (obj == null || (this._ignoreProperties != null && property != null && this._ignoreProperties(property)) || this._seen.Add(obj) == false)
                {
                    return VisitorAction.Skip;
                }
                return VisitorAction.Continue;
            }
        }

        private class BreadthFirstEnumerateVisitor : BreadthFirstVisitorBase<object>
        {
            private readonly HashSet<DataObject> _seen;

            private BreadthFirstEnumerateVisitor()
            {
                this._seen = new HashSet<DataObject>();
            }

            public static IEnumerable<DataObject> EnumerateObjects(DataObject root)
            {
                BreadthFirstEnumerateVisitor visitor = new BreadthFirstEnumerateVisitor();
                visitor.Visit(root, null);
                return visitor._seen;
            }

            protected override VisitorAction OnVisit(DataObject obj, object argument)
            {
                // Marking on first sight keeps each object once and stops cycles.
                if (obj == null || this._seen.Add(obj) == false)
                {
                    return VisitorAction.Skip;
                }

                return VisitorAction.Continue;
            }
        }

        

        /// <summary>
        /// A visitor writer that finds property that match.
        /// </summary>
        private class FindByPropertyVisitorWriter : VisitorWriter
        {
            private readonly DataProperty _property;
            private readonly Func<DataObject, object, bool> _selector;
            private readonly HashSet<DataObject> _seen = new HashSet<DataObject>();

            public FindByPropertyVisitorWriter(DataProperty property, Func<DataObject, object, bool> selector)
            {
                this._property = property;
                this._selector = selector;
            }

            public object Find(DataObject model)
            {
                // The root is visited with a null property. The first match becomes the writer's
                // held result, and all further writes are ignored.
                VisitorAction result = this.VisitDataObject(null, model);

                if (result.IsResult)
                {
                    return result.Result;
                }
                return null;
            }

            protected override VisitorAction Visit(DataProperty property, object value)
            {
                // VisitedObject is the object that owns the property being written, so the
                // selector sees owner and value together.
                if (this._property == property && this._selector(VisitedObject, value))
                {
                    return VisitorAction.Return(value);
                }

                return base.Visit(property, value);
            }

            protected override VisitorAction VisitCollection(DataProperty property, IDataCollection collection)
            {
                if (this._property == property && this._selector(VisitedObject, collection))
                {
                    return VisitorAction.Return(collection);
                }

                return base.VisitCollection(property, collection);
            }

            protected override VisitorAction VisitDataObject(DataProperty property, DataObject dataObject)
            {
                // Checked before descending, so a matching child object is returned rather than
                // searched. VisitedObject is still the owner here, because the base switches it
                // only while writing the child.
                if (this._property == property && this._selector(VisitedObject, dataObject))
                {
                    return VisitorAction.Return(dataObject);
                }

                // An object reached again is not walked a second time; this also ends cycles.
                if (this._seen.Add(dataObject) == false)
                {
                    return VisitorAction.Skip;
                }

                return base.VisitDataObject(property, dataObject);
            }
        }

        /// <summary>
        /// Describes a visitor that visits each node in the tree and collects
        /// the selected values of the nodes that match a predicate.
        /// </summary>
        private class FilterVisitorWriter<T> : VisitorWriter
            where T : class
        {
            private readonly HashSet<DataObject> _seen;
            private readonly Func<DataObject, DataProperty, object, bool> _predicate;
            private readonly Func<DataObject, DataProperty, object, T> _selector;
            private readonly List<T> _matches;

            public FilterVisitorWriter(Func<DataObject, DataProperty, object, bool> predicate, Func<DataObject, DataProperty, object, T> selector)
            {
                this._seen = new HashSet<DataObject>();
                this._selector = selector;
                this._predicate = predicate;
                this._matches = new List<T>();
            }

            public IEnumerable<T> Filter(DataObject model)
            {
                this.VisitDataObject(null, model);
                // _seen keeps any object from being visited twice, but separate values can still
                // select to equal results. Distinct drops those, using the default equality of T.
                return this._matches.Distinct();
            }

            protected override VisitorAction Visit(DataProperty property, object value)
            {
                if (_predicate(this.VisitedObject, property, value))
                {
                    this._matches.Add(this._selector(this.VisitedObject, property, value));
                }

                return base.Visit(property, value);
            }

            protected override VisitorAction VisitCollection(DataProperty property, IDataCollection collection)
            {
                // The predicate sees the collection itself first, even when it is null, and then
                // each item through WriteObject.
                if (_predicate(this.VisitedObject, property, collection))
                {
                    this._matches.Add(this._selector(this.VisitedObject, property, collection));
                }

                // A null collection has no items, and the base loop would dereference it.
                if (collection == null)
                {
                    return VisitorAction.Skip;
                }

                return base.VisitCollection(property, collection);
            }

            protected override VisitorAction VisitDataObject(DataProperty property, DataObject dataObject)
            {
                // Checked before the predicate, so an object reached twice is neither matched
                // twice nor walked again; this also ends cycles.
                if (this._seen.Add(dataObject) == false)
                {
                    return VisitorAction.Skip;
                }

                // VisitedObject is still the containing object here, not dataObject.
                if (this._predicate(this.VisitedObject, property, dataObject))
                {
                    this._matches.Add(this._selector(this.VisitedObject, property, dataObject));
                }

                return base.VisitDataObject(property, dataObject);
            }
        }
    }
}
