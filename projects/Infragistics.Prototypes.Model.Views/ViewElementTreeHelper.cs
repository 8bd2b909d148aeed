/*
 * Static helpers that answer questions about the view element tree by climbing parent links
 * (ParentElement, ParentControl or a supplied getParent) until null or an optional root bound.
 * They cover ancestor tests, keeping only the topmost elements of a selection, common ancestors
 * and containers, grouping controls by parent, z-order comparison, sibling-ordered traversal and a
 * text dump of the tree. No state is kept between calls; each method builds its own sets and
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Model.Views
{
    public static class ViewElementTreeHelper
    {
        #region Methods
        #region Public

        /// <summary>
        /// Builds an indented text dump of the tree below root. Each ViewElement reached through a
        /// non-calculated property, other than the two customization properties, is printed one
        /// level deeper than its parent. The seen set stops an object from being printed or entered
        /// twice.
        /// </summary>
        public static string FormatAsTreeString(this ViewElement root)
        {
            StringBuilder builder = new StringBuilder();
            HashSet<DataObject> seen = new HashSet<DataObject>();
            int depth = 0;
            // The delegate is declared before it is assigned so the lambda can pass itself to the
            // nested Visit call.
            Func<DataObject, DataProperty, DataObject, VisitorAction> visitor = null;
            visitor = (parent, property, obj) =>
                {
                    // A call with no property is the visit of the object itself, which the hard
                    // cast requires to be a ViewElement; it is written at the current depth and
                    // its properties are then visited.
                    if (property == null)
                    {
                        builder.AppendLine("  ".Multiply(depth) + (ViewElement)obj);
                        return VisitorAction.Continue;
                    }

                    // seen.Add is evaluated last, so objects reached only through excluded
                    // properties are not marked as seen.
                    if (!property.IsCalculated &&
                        property != SharedControl.CustomizationsProperty &&
                        property != SharedControl.SceneCustomizationsProperty &&
                        seen.Add(obj))
                    {
                        ViewElement element = obj as ViewElement;
                        if (element != null)
                        {
                            // depth is raised only around the nested visit, so the child's line
                            // and its descendants are indented one step further and siblings
                            // return to the parent's level.
                            ++depth;
                            DataVisitor.Visit(obj, visitor);
                            --depth;
                        }
                        else
                        {
                            // A non-ViewElement value is entered only if the property is a
                            // collection, so ViewElements held in a collection are still reached.
                            // Any other value is skipped.
                            if (property.Type.IsCollection)
                            {
                                return VisitorAction.Continue;
                            }
                        }
                    }

                    return VisitorAction.Skip;
                };

            DataVisitor.Visit(root, visitor);

            return builder.ToString();
        }

        /// <summary>
        /// Keeps the elements that have no ancestor, below root, in the same set. Without
        /// getParent, the walk uses ParentElement and stops at any non-ViewElement.
        /// </summary>
        public static IEnumerable<DataObject> GetTopLevelElements(ISet<DataObject> elements, Func<DataObject, DataObject> getParent = null, DataObject root = null)
        {
            getParent = getParent ?? GetParent;
            return elements.Where(element => !IsAncestorIncludedInSet(element, elements, getParent, root));
        }

        /// <summary>
        /// Keeps, in their order, the elements that have no ancestor among the others.
        /// </summary>
        public static IEnumerable<T> GetTopLevelElements<T>(this IEnumerable<T> elements) where T : ViewElement
        {
            // The set gives fast Contains checks during the walk, while Where keeps the input
            // order. The input is enumerated twice: once here and again when the result is read.
            var set = new HashSet<DataObject>(elements);
            return elements.Where(element => !IsAncestorIncludedInSet(element, set, GetParent));
        }

        /// <summary>
        /// The walk starts at element's parent, so element itself never counts, and it stops before
        /// root, so root is never tested. Example: chain A ← B ← C with set {A, C}; for C, B is not
        /// in the set but A is, so the result is true.
        /// </summary>
        public static bool IsAncestorIncludedInSet(DataObject element, ISet<DataObject> collection, Func<DataObject, DataObject> getParent, DataObject root = null)
        {
            if (collection.Count == 0)
            {
                return false;
            }

            // With a single member this is a direct ancestor test against that member. Because no
            // root is passed, the climb goes to the top of the chain.
            if (collection.Count == 1)
            {
                return IsAncestor(collection.First(), element, getParent);
            }

            for (DataObject d = getParent(element); d != root && d != null; d = getParent(d))
            {
                if (collection.Contains(d))
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsAncestorOrSelf(ViewElement ancestor, ViewElement child, ViewElement root = null)
        {
            return ancestor == child || IsAncestor(ancestor, child, root);
        }

        /// <summary>
        /// Any element other than root itself counts as a descendant of root. Otherwise the loop
        /// climbs from child's parent and succeeds on reaching ancestor, checking each parent
        /// before testing the root/null stop, so root itself can still be matched.
        /// </summary>
        public static bool IsAncestor(ViewElement ancestor, ViewElement child, ViewElement root = null)
        {
            if (ancestor == root && ancestor != child)
            {
                return true;
            }

            ViewElement element = child;
            do
            {
                element = element.ParentElement;
                if (element == ancestor)
                {
                    return true;
                }

            } while (element != root && element != null);

            return false;
        }

        /// <summary>
        /// Returns the nearest strict ancestor that is a T, or null if there is none.
        /// </summary>
        public static T FirstAncestor<T>(this ViewElement element) where T : class
        {
            return
                Ancestors<T>(element).FirstOrDefault();
        }

        /// <summary>
        /// Lazily yields strict ancestors of type T, nearest first; ancestors of other types are
        /// passed over but still climbed through.
        /// </summary>
        public static IEnumerable<T> Ancestors<T>(ViewElement element) where T : class
        {
            var parent = element.ParentElement;
            while (parent != null)
            {
                T p = parent as T;
                if (p != null)
                {
                    yield return p;
                }

                parent = parent.ParentElement;
            }
        }

        public static IEnumerable<ViewElement> Ancestors(this ViewElement element)
        {
            return Ancestors<ViewElement>(element);
        }

        /// <summary>
        /// Same upward walk, but it yields only Control ancestors that pass the predicate.
        /// </summary>
        public static IEnumerable<Control> Ancestors(Control element, Func<Control, bool> predicate)
        {
            var parent = element.ParentElement;
            while (parent != null)
            {
                Control p = parent as Control;
                if (p != null && predicate(p))
                {
                    yield return p;
                }

                parent = parent.ParentElement;
            }
        }

        /// <summary>
        /// Splits controls into groups sharing one ParentControl, keeping input order inside each
        /// group. Example: [a(P), b(Q), c(P)] gives [a, c] and then [b]. The same list instance is
        /// yielded every time and cleared when the next group is requested, so copy a group that
        /// must outlive its step.
        /// </summary>
        public static IEnumerable<List<Control>> GroupByParent(IEnumerable<Control> controlsToGroup)
        {
            List<Control> currentControlsToGroup = new List<Control>();
            var controls = controlsToGroup.ToList();
            while (controls.Count > 0)
            {
                Control commonParent = null;
                var parentChosen = false;
                for (int i = 0; i < controls.Count; i++)
                {
                    // The first remaining control fixes the parent for this pass and always
                    // matches it, so each pass removes at least one control and the loop ends.
                    if (!parentChosen)
                    {
                        commonParent = controls[i].ParentControl;
                        parentChosen = true;
                    }

                    if (controls[i].ParentControl == commonParent)
                    {
                        currentControlsToGroup.Add(controls[i]);
                        controls.RemoveAt(i);
                        // RemoveAt shifts later items down, so the index steps back to examine the
                        // item now at i.
                        i--;
                    }
                }

                yield return currentControlsToGroup;
                currentControlsToGroup.Clear();
            }
        }
        /// <summary>
        /// Climbs from the first element's parent until it reaches one that is an ancestor of every
        /// element, or null. The first element itself is never returned, and an empty input makes
        /// First throw.
        /// </summary>
        public static ViewElement GetCommonAncestor(IEnumerable<ViewElement> iElements)
        {
            var elements = iElements.ToList();

            var parent = elements.First().ParentElement;
            while (parent != null
                && elements.Any(e => !ViewElementTreeHelper.IsAncestor(parent, e)))
            {
                parent = parent.ParentElement;
            }

            return parent;
        }

        /// <summary>
        /// From the common ancestor, a hierarchical item jumps straight to its parent container's
        /// owner and is never returned itself. The first other IContainer that is not an
        /// IItemsControl is returned; the result is null if the walk runs out.
        /// </summary>
        public static IContainer GetCommonParentContainer(this IEnumerable<ViewElement> iElements)
        {
            var commonAncestor = GetCommonAncestor(iElements);

            while (commonAncestor != null)
            {
                IHierarchicalItem hierarchicalItem = commonAncestor as IHierarchicalItem;
                if (hierarchicalItem != null)
                {
                    if (hierarchicalItem.ParentContainer == null)
                    {
                        commonAncestor = null;
                    }
                    else
                    {
                        commonAncestor = hierarchicalItem.ParentContainer.Owner;
                    }

                    continue;
                }

                if (!(commonAncestor is IItemsControl) &&
                   commonAncestor is IContainer)
                {
                    break;
                }

                commonAncestor = commonAncestor.ParentElement;
            }

            return commonAncestor as IContainer;
        }

        public static bool IsAncestor(ViewElement ancestor, ViewElement child)
        {
            return ancestor.IsAncestorOf(child);
        }

        /// <summary>
        /// Tries the containers in the sequence Prefix builds from element and its owner's
        /// IContainer ancestors, returning the first whose child item type accepts type. A null
        /// element or no match gives null.
        /// </summary>
        public static IContainer GetContainerFor(this IContainer element, DataType type)
        {
            if (element != null)
            {
                foreach (IContainer container in element.Owner.Ancestors<IContainer>(false, false).Prefix(element))
                {
                    if (container.Children.ItemType.IsAssignableFrom(type))
                    {
                        return container;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A positive result means node1 is drawn in front of node2. A control with no parent
        /// container counts as frontmost, and a descendant is in front of its ancestor.
        /// </summary>
        public static int CompareZOrder(Control node1, Control node2)
        {
            if (node1 == node2)
            {
                // Z-order is the same
                return 0;
            }

            if (node1.ParentContainer == null)
            {
                // node1 is closer to the screen
                return 1;
            }

            if (node2.ParentContainer == null)
            {
                // node2 is closer to the screen
                return -1;
            }

            // Both nodes share a container, so the one at the higher child index is in front.
            // Example: indices 3 and 1 give Sign(2) = 1.
            if (node1.ParentContainer == node2.ParentContainer)
            {
                // The nodes are siblings, so compare their indices in the common parent
                return Math.Sign(node1.ParentContainer.Children.IndexOf(node1) - node1.ParentContainer.Children.IndexOf(node2));
            }

            if (IsAncestor(node1, node2))
            {
                // node 2 is a descendant of node 1
                return -1;
            }

            if (IsAncestor(node2, node1))
            {
                // node 1 is a descendant of node 2
                return 1;
            }

            // Unrelated nodes are compared by the children of their common ancestor that contain
            // them; if that ancestor is not an IContainer, it must be a Content, and its layers
            // are compared instead.
            var uniqueNodes = new HashSet<ViewElement>() { node1, node2 };
            var commonAncestor = GetCommonAncestor(uniqueNodes);
            var commonAncestorAsIFrameworkContainer = commonAncestor as IContainer;
            if (commonAncestorAsIFrameworkContainer != null)
            {
                var ancestor1 = commonAncestorAsIFrameworkContainer.Children.Find<ViewElement>(child => child == node1 || child.IsAncestorOf(node1));
                var ancestor2 = commonAncestorAsIFrameworkContainer.Children.Find<ViewElement>(child => child == node2 || child.IsAncestorOf(node2));
                return Math.Sign(commonAncestorAsIFrameworkContainer.Children.IndexOf(ancestor1) - commonAncestorAsIFrameworkContainer.Children.IndexOf(ancestor2));
            }
            else
            {
                var content = (Content)commonAncestor;
                var layerAncestor1 = content.Layers.First(child => child == node1 || child.IsAncestorOf(node1));
                var layerAncestor2 = content.Layers.First(child => child == node2 || child.IsAncestorOf(node2));

                return Math.Sign(content.Layers.IndexOf(layerAncestor1) - content.Layers.IndexOf(layerAncestor2));
            }
        }

        /// <summary>
        /// Returns the lowest child index where a group of the given elements can be inserted,
        /// defaulting to Children.Count when no child is involved. Example: children [X, Y, Z],
        /// where Y contains an element and Z is another: Y gives 2 and Z gives 2, so the result is
        /// 2.
        /// </summary>
        public static int GetMinChildZOrder(this IContainer parent, IEnumerable<DataObject> topElementsToGroup)
        {
            var minIndex = parent.Children.Count;
            var topElements = topElementsToGroup.OfType<ViewElement>().ToList();
            foreach (ViewElement child in parent.Children.OfType<ViewElement>())
            {
                var toGroup = topElements.FirstOrDefault(element => child.IsAncestorOrSelf(element));
                if (toGroup != null)
                {
                    // we want to place the new group AFTER all its decendants
                    if (child.IsAncestorOf(toGroup))
                    {
                        minIndex = Math.Min(minIndex, parent.Children.IndexOf(child)+1);
                    }
                    else
                    {
                        minIndex = Math.Min(minIndex, parent.Children.IndexOf(child));
                    }
                }
            }

            return minIndex;
        }

        /// <summary>
        /// Yields every element once, with siblings from a common parent collection emitted
        /// together in collection order. Which group comes first depends on HashSet order, which is
        /// unspecified.
        /// </summary>
        public static IEnumerable<T> InOrderTraversal<T>(IEnumerable<T> elements) where T : ViewElement
        {
            HashSet<T> remaining = new HashSet<T>(elements);
            while (remaining.Count > 0)
            {
                T current = remaining.First();
                // IItem elements are yielded on their own, without looking at their siblings.
                IItem item = current as IItem;
                if (item != null)
                {
                    remaining.Remove(current);
                    yield return current;
                    continue;
                }

                ViewElement parent = current.ParentElement;
                var parentProperty = current.ParentProperty;
                if (parent != null &&
                    parentProperty != null)
                {
                    var collection = parentProperty.GetValue(parent) as IDataCollection;
                    if (collection != null)
                    {
                        // Every remaining sibling, including current, is removed and yielded here
                        // in collection order. Example: with remaining {c, a} at indices 2 and 0,
                        // a is yielded before c.
                        for (int i = 0; i < collection.Count; i++)
                        {
                            T childToRemove = collection[i] as T;
                            if (childToRemove != null &&
                                remaining.Remove(childToRemove))
                            {
                                yield return childToRemove;
                            }
                        }

                        continue;
                    }
                }

                remaining.Remove(current);
                yield return current;
            }
        }
        #endregion // Public

        #region Private

        /// <summary>
        /// Default parent function for the DataObject walks; anything that is not a ViewElement has
        /// no parent, which ends the walk.
        /// </summary>
        private static DataObject GetParent(DataObject obj)
        {
            ViewElement element = obj as ViewElement;
            if (element != null)
            {
                return element.ParentElement;
            }

            return null;
        }

        /// <summary>
        /// Generic form of the ViewElement ancestor test: root counts as an ancestor of everything
        /// but itself, and otherwise getParent is followed from child's parent until ancestor, root
        /// or null is reached.
        /// </summary>
        private static bool IsAncestor(DataObject ancestor, DataObject child, Func<DataObject, DataObject> getParent = null, DataObject root = null)
        {
            getParent = getParent ?? GetParent;
            if (ancestor == root && ancestor != child)
            {
                return true;
            }

            DataObject element = child;
            do
            {
                element = getParent(element);
                if (element == ancestor)
                {
                    return true;
                }

            } while (element != root && element != null);

            return false;
        }

        #endregion // Private
        #endregion // Methods
    }
}
