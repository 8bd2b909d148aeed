/*
 * Visual-tree search helpers built on VisualTreeHelper. Ancestor lookups climb GetParent, either
 * recursively or in a loop. Descendant lookups go down through GetChild, depth first through
 * recursive iterators or breadth first with a queue. Most queries filter by a generic type and an
 * optional condition, and one overload searches UIElementExtensions.RootVisual plus the open
 * popups. Because the results are lazy iterators, the tree is read when they are enumerated, not
 * when the method is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Infragistics.Prototypes
{
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// The search starts at the parent, so the object itself is never returned. Past the root
        /// the parent is null and the next call returns null at its null check.
        /// </summary>
        public static T FindVisualAncestorByType<T>(this DependencyObject dependencyObject) where T : DependencyObject
        {
            if (dependencyObject == null) return null;

            DependencyObject parent = VisualTreeHelper.GetParent(dependencyObject);
            if (parent is T) return (T) parent;

            return FindVisualAncestorByType<T>(parent);
        }

        public static DependencyObject FindVisualAncestorByType(this DependencyObject dependencyObject, Type type)
        {
            if (dependencyObject == null) return null;

            DependencyObject parent = VisualTreeHelper.GetParent(dependencyObject);
            // IsInstanceOfType returns false for null, so the walk ends through the null check on
            // the next call.
            if (type.IsInstanceOfType(parent)) return parent;

            return FindVisualAncestorByType(parent, type);
        }

        /// <summary>
        /// Non-UIElement ancestors are skipped but still climbed past. Being an iterator, it reads
        /// the first parent only when enumeration begins.
        /// </summary>
        public static IEnumerable<UIElement> FindVisualAncestors(this DependencyObject dependencyObject)
        {
            DependencyObject parent = VisualTreeHelper.GetParent(dependencyObject);
            while (parent != null)
            {
                var uiParent = parent as UIElement;

                if (uiParent != null)
                    yield return uiParent;

                parent = VisualTreeHelper.GetParent(parent);
                }
        }

        public static IEnumerable<DependencyObject> GetVisualChildren(this DependencyObject dependencyObject)
        {
            return GetVisualChildren(dependencyObject, false);
        }

        /// <summary>
        /// Despite the name, it returns every descendant at any depth, because it delegates to the
        /// recursive search with DependencyObject as the type and no condition.
        /// </summary>
        public static IEnumerable<DependencyObject> GetVisualChildren(this DependencyObject dependencyObject, bool applyTemplate)
        {
            return FindVisualChildrenByType<DependencyObject>(dependencyObject, null, applyTemplate);
        }

        /// <summary>
        /// Returns the visual children of the root visual (and optionally of the open popups) that are of the specified type.
        /// </summary>
        public static IEnumerable<T> FindVisualChildrenByType<T>(bool includePopups = true, Func<T, bool> condition = null) where T : DependencyObject
        {
            // Searches the descendants of RootVisual; RootVisual itself is never tested.
            IEnumerable<T> rootVisualChildrenByType = FindVisualChildrenByType<T>(UIElementExtensions.RootVisual, condition);
            
            if (includePopups)
            {
                // Union drops duplicates and yields the root results before the popup results. A
                // popup's Child that matches is added to its own descendants through Prefix.
                rootVisualChildrenByType = rootVisualChildrenByType.Union(VisualTreeHelper.GetOpenPopups().SelectMany(
                                                                              c =>
                                                                              {
                                                                                  IEnumerable<T> children = c.Child.FindVisualChildrenByType(condition);
                                                                                  var item = c.Child as T;
                                                                                  if (item != null)
                                                                                  {
                                                                                      if (condition == null || condition(item))
                                                                                          children = children.Prefix(item);
                                                                                  }
                                                                                  return children;
                                                                              }));
            }
            return rootVisualChildrenByType;
        }

        /// <summary>
        /// Returns the visual child of the specified element that is of the specified type.
        /// </summary>
        public static T FindVisualChildByType<T>(this DependencyObject dependencyObject, Func<T, bool> condition = null, bool applyTemplate = false) where T : DependencyObject
        {
            // The search is lazy, so it stops at the first depth-first match rather than walking
            // the whole tree.
            return FindVisualChildrenByType(dependencyObject, condition, applyTemplate).FirstOrDefault();
        }

        /// <summary>
        /// Returns the visual children of the specified element that are of the specified type.
        /// </summary>
        public static IEnumerable<T> FindVisualChildrenByType<T>(this DependencyObject dependencyObject, Func<T, bool> condition = null, bool applyTemplate = false) where T : DependencyObject
        {
            // As this is an iterator, the exception surfaces only when enumeration starts, not at
            // the call.
            if (dependencyObject == null) throw new ArgumentNullException("dependencyObject");

            // ApplyTemplate builds a control's template children so that GetChildrenCount can see
            // them; the flag is passed down, so this happens at every level.
            if (applyTemplate)
            {
                var control = dependencyObject as Control;
                if (control != null) control.ApplyTemplate();
            }

            var count = VisualTreeHelper.GetChildrenCount(dependencyObject);

            for (var index = 0; index < count; ++index)
            {
                var child = VisualTreeHelper.GetChild(dependencyObject, index);
                // A null child ends the scan of this parent's remaining children.
                if (child == null) break;

                var actual = child as T;
                // Pre-order: a match is yielded before its own descendants, and non-matching
                // children are still searched. For A with children B (child C) and D, all
                // matching, the order is B, C, D.
                if (actual != null && (condition == null || condition(actual)))
                {
                    yield return actual;
                }

                foreach (var subActual in child.FindVisualChildrenByType(condition, applyTemplate))
                {
                    yield return subActual;
                }
            }
        }

        /// <summary>
        /// Traverse visual tree breadth first and return items of type <typeparamref name="T"/> and specified condition is met.
        /// </summary>
        public static IEnumerable<T> BreadthFindVisualChildrenByType<T>(this DependencyObject dependencyObject, Func<T, bool> condition = null) where T : DependencyObject
        {
            // The exception is likewise deferred until enumeration starts.
            if (dependencyObject == null) throw new ArgumentNullException("dependencyObject");

            var children = new Queue<DependencyObject>();
            children.Enqueue(dependencyObject);
            while (children.Count > 0)
            {
                DependencyObject current = children.Dequeue();
                // The start object itself is never yielded. Results come level by level, so the
                // tree from the depth-first example gives B, D, C.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(current); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(current, i);
                    if (child != null)
                    {
                        var childT = child as T;
                        if (childT != null)
                        {
                            if (condition == null || condition(childT))
                                yield return childT;
                        }
                        // Every child is queued whether or not it matched, so the whole subtree is
                        // visited.
                        children.Enqueue(child);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the top-most visual ancestor of the element as a <see cref="UIElement"/>, or null if there is none
        /// </summary>
        public static UIElement GetTopParent(this DependencyObject element)
        {
            // Keeps the last UIElement seen, but a non-UIElement at the top resets it to null. The
            // result is therefore non-null only when the outermost ancestor is itself a UIElement.
            UIElement parent = null;

            for (DependencyObject current = VisualTreeHelper.GetParent(element); current != null; current = VisualTreeHelper.GetParent(current))
            {
                parent = current as UIElement;
            }
            return parent;
        }

        /// <summary>
        /// Returns the nearest TreeViewItem ancestor, never the item itself, and null once the walk
        /// passes the root.
        /// </summary>
        public static TreeViewItem GetParentTreeViewItem(this DependencyObject item)
        {
            if (item != null)
            {
                DependencyObject parent = VisualTreeHelper.GetParent(item);
                var treeViewItem = parent as TreeViewItem;

                return treeViewItem ?? GetParentTreeViewItem(parent);
            }

            return null;
        }
    }
}
