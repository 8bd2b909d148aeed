/*
 * Answers tree questions over the designer model: whether an element or its ancestors are
 * selected, ancestor chains, common ancestors, z-order between controls, grouping by parent and
 * ordering of elements. DataObject inputs are walked upward through DesignerServices.GetParent and
 * ViewElement inputs through ParentElement. Most walks stop at ModelRoot, which IsAncestor treats
 * as everyone's ancestor. The predicate-based Control and ViewElement walks instead climb until
 * ParentElement is null. HasLowerZOrder builds on IsAncestor and GetCommonAncestor, and the
 * multi-element Ancestors overload builds on GroupByParent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class TreeHelper
    {
        readonly DesignerServices _services;

        public TreeHelper(DesignerServices services)
        {
            _services = services;
        }

        /// <summary>
        /// Returns true if the element is selected or, when includeAncestors is set, one of its ancestors is selected
        /// </summary>
        public bool IsSelected(DataObject element, bool includeAncestors = false)
        {
            // The || short-circuits, so the ancestor walk runs only when the element itself is not
            // selected and includeAncestors is true.
            return _services.SelectionServices.IsSelected(element) ||
                   includeAncestors && IsAncestorIncludedInSet(element, _services.SelectionServices.Selection);
        }

        public bool IsAncestorSelected(DataObject element)
        {
            return IsAncestorIncludedInSet(element, _services.SelectionServices.Selection);
        }

        /// <summary>
        /// The element itself never counts as its own ancestor. A single-member set is answered by
        /// IsAncestor, which returns true whenever that member is ModelRoot. With more members,
        /// every parent below ModelRoot is checked, so ModelRoot itself is never matched in that
        /// branch.
        /// </summary>
        public bool IsAncestorIncludedInSet(DataObject element, ISet<DataObject> collection)
        {
            if (collection.Count == 0)
            {
                return false;
            }

            if (collection.Count == 1)
            {
                //We don't need to go up the tree because the content is the only element
                return IsAncestor(collection.First(), element);
            }
            else
            {
                var parent = (DataObject)_services.GetParent(element);

                while (parent != _services.ModelRoot && parent != null)
                {
                    if (collection.Contains(parent))
                    {
                        return true;
                    }

                    parent = (DataObject)_services.GetParent(parent);
                }
                return false;
            }
        }

        /// <summary>
        /// Unlike IsAncestor, this does not stop at ModelRoot. It yields every parent, nearest
        /// first, until GetParent returns null.
        /// </summary>
        public IEnumerable<DataObject> GetAncestors(DataObject element)
        {
            var parent = (DataObject)_services.GetParent(element);

            while (parent != null)
            {
                yield return parent;

                parent = (DataObject)_services.GetParent(parent);
            }
        }

        /// <summary>
        /// Keeps each element that has no ancestor also in the set. For {A, B} where A is B's
        /// parent, only A is returned. Each element costs one upward walk.
        /// </summary>
        public IEnumerable<DataObject> GetTopLevelElements(ISet<DataObject> elements)
        {
            return elements.Where(element => !IsAncestorIncludedInSet(element, elements));
        }

        /// <summary>
        /// The ModelRoot check comes before any walking and returns true for every child. Otherwise
        /// the walk starts at the child's parent and stops before the root, so the root is never
        /// compared in the loop.
        /// </summary>
        public bool IsAncestor(DataObject ancestor, DataObject child)
        {
            var parent = (DataObject)_services.GetParent(child);

            if (ancestor == _services.ModelRoot)
            {
                return true;
            }

            var root = _services.ModelRoot;

            while (parent != root && parent != null)
            {
                if (parent == ancestor)
                {
                    return true;
                }

                parent = (DataObject)_services.GetParent(parent);
            }

            return false;
        }

        public bool HasLowerZOrder(Control node1, Control node2)
        {
            if (node1.ParentContainer == node2.ParentContainer)
            {
                // Same-parent case: a lower index in Children means a lower z-order.
                return node1.ParentContainer.Children.IndexOf(node1) < node1.ParentContainer.Children.IndexOf(node2);
            }

            //To determine zorder we always need to go up the tree untill the parent is the same
            //Find the first ancestor of node1 who is a child of root
            //Doesn't matter how deep in the tree selected elements are
            //If ordering is 
            //Parent1 -> Child1
            // -> Child11 -> Child111
            //Parent2 -> Child2
            // -> Child22 -> Child222
            //We will compare here the ancestors of child with value 1 and child with value 2
            //we need to find P1 P2 pair of ancestors that have the same parent

            //If one is a descendant of the other
            if (IsAncestor(node1, node2))
            {
                //Ancestors have lower zorder (are behind their descendants)
                return true;
            }

            // node1 lies inside node2, so node1 is in front and does not have the lower z-order.
            if (IsAncestor(node2, node1))
            {
                return false;
            }

            // Each node is matched to the direct child of the common panel that is the node itself
            // or contains it. Example: node1 under P1 at index 0 and node2 under P2 at index 1
            // give ancestorOf1 = P1 and ancestorOf2 = P2, and 0 < 1 returns true.
            var commonAncestor = GetCommonAncestor(new HashSet<DataObject> { node1, node2 });
            var ancestorOf1 = commonAncestor.Children.FirstOrDefault(child => child == node1 || IsAncestor(child, node1));
            var ancestorOf2 = commonAncestor.Children.FirstOrDefault(child => child == node2 || IsAncestor(child, node2));

            return commonAncestor.Children.IndexOf(ancestorOf1) < commonAncestor.Children.IndexOf(ancestorOf2);
        }

        /// <summary>
        /// Groups by ParentControl in order of first appearance. The first remaining element picks
        /// the parent, and every remaining element with that parent moves into the group. Example:
        /// [a(P), b(Q), c(P)] yields [a, c], then [b]. The same list instance is yielded for every
        /// group and cleared when iteration resumes, so a caller must copy a group or finish with
        /// it before advancing. Every input must be a Control for the Cast to succeed.
        /// </summary>
        public IEnumerable<List<Control>> GroupByParent(IEnumerable<DataObject> elements)
        {
            // Removals happen on this copy, never on the caller's sequence.
            var elementsCopy = elements.Cast<Control>().ToList();
            var groupedElements = new List<Control>();

            while (elementsCopy.Count > 0)
            {
                Control currentParent = null;
                var parentChosen = false;
                for (var i = 0; i < elementsCopy.Count; i++)
                {
                    if (!parentChosen)
                    {
                        currentParent = elementsCopy[i].ParentControl;
                        parentChosen = true;
                    }

                    if (elementsCopy[i].ParentControl == currentParent)
                    {
                        groupedElements.Add(elementsCopy[i]);
                        elementsCopy.RemoveAt(i);
                        // Stepping the index back after RemoveAt keeps the element that shifted
                        // into slot i from being skipped.
                        i--;
                    }
                }

                yield return groupedElements;
                groupedElements.Clear();
            }
        }

        public T FirstAncestor<T>(DataObject element) where T : class
        {
            return Ancestors<T>(element).FirstOrDefault();
        }

        public T FirstAncestor<T>(ViewElement element) where T : class
        {
            return Ancestors<T>(element).FirstOrDefault();
        }

        /// <summary>
        /// Only the first element of each parent group is walked, since its siblings share the same
        /// ancestors. Results are concatenated per group, so an ancestor shared by several groups
        /// is yielded once for each of them.
        /// </summary>
        public IEnumerable<T> Ancestors<T>(IEnumerable<ViewElement> elements) where T : class
        {
            foreach (var elementsWithSameParent in GroupByParent(elements))
            {
                foreach (var parent in Ancestors<T>(elementsWithSameParent.First()))
                {
                    yield return parent;
                }
            }
        }

        /// <summary>
        /// Yields ancestors of type T nearest first, skipping other types and stopping before
        /// ModelRoot.
        /// </summary>
        public IEnumerable<T> Ancestors<T>(ViewElement element) where T : class
        {
            var parent = element.ParentElement;

            //All View elements parents are in the View model resource collection, we can just stop
            //once we exhaust that collection
            while (parent != _services.ModelRoot && parent != null)
            {
                var t = parent as T;
                if (t != null)
                {
                    yield return t;
                }

                parent = parent.ParentElement;
            }
        }

        /// <summary>
        /// Same as the ViewElement overload, but it climbs through GetParent instead of
        /// ParentElement.
        /// </summary>
        public IEnumerable<T> Ancestors<T>(DataObject element) where T : class
        {
            var parent = (DataObject)_services.GetParent(element);

            //All View elements parents are in the View model resource collection, we can just stop
            //once we exhaust that collection
            while (parent != _services.ModelRoot && parent != null)
            {
                var t = parent as T;
                if (t != null)
                {
                    yield return t;
                }
                parent = (DataObject)_services.GetParent(parent);
            }
        }

        public Control FirstAncestor(Control element, Func<Control, bool> predicate)
        {
            return Ancestors(element, predicate).FirstOrDefault();
        }

        /// <summary>
        /// No ModelRoot stop here. Parents that are not Controls, or that fail the predicate, are
        /// passed over, but the walk continues through them.
        /// </summary>
        public IEnumerable<Control> Ancestors(Control element, Func<Control, bool> predicate)
        {
            var parent = element.ParentElement;

            while (parent != null)
            {
                var control = parent as Control;
                if (control != null && predicate(control))
                {
                    yield return control;
                }

                parent = parent.ParentElement;
            }
        }

        public ViewElement FirstElementAncestor(ViewElement element, Func<ViewElement, bool> predicate)
        {
            return ElementAncestors(element, predicate).FirstOrDefault();
        }

        /// <summary>
        /// A null predicate yields every ancestor up to the top of the tree.
        /// </summary>
        public IEnumerable<ViewElement> ElementAncestors(ViewElement element, Func<ViewElement, bool> predicate = null)
        {
            var parent = element.ParentElement;

            while (parent != null)
            {
                if (predicate == null || predicate(parent))
                {
                    yield return parent;
                }
                parent = parent.ParentElement;
            }
        }

        /// <summary>
        /// Depth-first over tree-node children. A node whose model is T is yielded and its subtree
        /// is not searched, so a T nested below another T is not returned.
        /// </summary>
        public IEnumerable<T> GetDescendants<T>(DataObjectTreeNode node) where T : DataObject
        {
            foreach (var childNode in node.Children)
            {
                if (childNode.Model is T)
                {
                    yield return (T)childNode.Model;
                }
                else
                {
                    foreach (var childDescendant in GetDescendants<T>(childNode))
                    {
                        yield return childDescendant;
                    }
                }
            }
        }

        /// <summary>
        /// Starts from the first element's parent, which is the answer if every element shares it.
        /// Otherwise, for each element the candidate climbs until IsAncestor holds; because it only
        /// moves up, elements already covered stay covered. Since IsAncestor accepts ModelRoot, the
        /// climb ends there at the latest, unless GetParent reaches null first and null is
        /// returned. A result that is not a Panel also gives null.
        /// </summary>
        public Panel GetCommonAncestor(HashSet<DataObject> elements)
        {
            var ancestor = _services.GetParent(elements.First());

            if (elements.Any(c => _services.GetParent(c) != ancestor))
            {
                foreach (var element in elements)
                {
                    while (!IsAncestor(ancestor, element))
                    {
                        ancestor = _services.GetParent(ancestor);

                        if (ancestor == null)
                        {
                            return null;
                        }
                    }
                }

            }
            return ancestor as Panel;
        }

        //This method does the in order traversal of the tree, very handy when we need to know the order
        //of elements
        public IEnumerable<ViewElement> InOrderTraversal(IEnumerable<DataObject> elements)
        {
            // Despite the name, this is a set of pending elements; removing an element when it is
            // emitted ensures it is yielded once.
            var queue = new HashSet<ViewElement>();
            foreach (var element in elements)
            {
                queue.Add((ViewElement)element);
            }

            while (queue.Count > 0)
            {
                // Which pending element is handled next follows the set's enumeration order.
                var element = queue.First();
                var item = element as IItem;

                // IItem elements are emitted on their own, without looking at siblings.
                if (item != null)
                {
                    queue.Remove(element);
                    yield return element;
                    continue;
                }

                var parent = element.ParentElement;
                var parentProperty = element.ParentProperty;

                if (parent != null && parentProperty != null)
                {
                    // When the element sits in a collection property of its parent, every pending
                    // sibling in that collection is emitted in index order and removed. For input
                    // {c, a} with collection [a, b, c], the output is a, then c.
                    var memberOfCollection = parentProperty.GetValue(parent) as IDataCollection;
                    
                    if (memberOfCollection != null)
                    {
                        for (var i = 0; i < memberOfCollection.Count; i++)
                        {
                            var innerElement = memberOfCollection[i] as ViewElement;

                            if (innerElement == null || !queue.Remove(innerElement))
                            {
                                continue;
                            }

                            yield return innerElement;
                        }

                        continue;
                    }
                }
                // Elements with no parent, no parent property, or a non-collection property are
                // emitted alone.
                queue.Remove(element);
                yield return element;
            }
        }
    }
}
