using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Ink;

namespace CustomComboEditorColumn
{
    /// <summary>
    /// Recursive depth-first searches of the visual tree, down to children or up to ancestors.
    /// </summary>
    public class RelationshipHelper
    {
        /// <summary>
        /// Finds child element by name.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static FrameworkElement GetChildByName(FrameworkElement parent, string name)
        {
            if (parent == null)
            {
                return null;
            }

            // The parent itself is tested first, so a parent carrying the name is returned rather
            // than a descendant.
            if (parent.Name == name)
            {
                return parent;
            }

            FrameworkElement child = null;

            // Depth-first in child order; the first match wins when names repeat.
            // Non-FrameworkElement children are skipped along with their subtrees.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                FrameworkElement visualChild = VisualTreeHelper.GetChild(parent, i) as FrameworkElement;
                if (visualChild == null) continue;
                child = GetChildByName(visualChild, name);
                if (child != null)
                {
                    break;
                }
            }

            return child;
        }
        /// <summary>
        /// Finds child element by type.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public static DependencyObject GetChildByType(DependencyObject parent, Type type)
        {
            if (parent == null)
            {
                return null;
            }

            // The type must match exactly; subclasses of type do not count here.
            if (parent.GetType() == type)
            {
                return parent;
            }

            DependencyObject child = null;

            // Unlike GetChildByName, every DependencyObject child is descended into.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var visualChild = VisualTreeHelper.GetChild(parent, i);
                child = GetChildByType(visualChild, type);
                if (child != null)
                {
                    break;
                }
            }

            return child;
        }

        /// <summary>
        /// Gets the parent by type.
        /// </summary>
        /// <param name="child">The element.</param>
        /// <returns></returns>
        public static DependencyObject GetParentByType(DependencyObject child, Type parentType)
        {
            // The search starts at the parent, so child itself is never returned. It returns null
            // once the root is reached.
            DependencyObject parent = VisualTreeHelper.GetParent(child);

            if (parent != null)
            {
                Type parentObjectType = parent.GetType();
                // The type must match exactly; use GetParentByBaseType to accept derived types.
                if (parentObjectType == parentType)
                {
                    return parent;
                }
                else
                {
                    return GetParentByType(parent, parentType);
                }
            }
            return null;
        }

        /// <summary>
        /// Gets a parent element of the specified child element
        /// by searching the parent's base type.
        /// </summary>
        /// <param name="child">The element whose parent we want to find.</param>
        /// <returns>The parent element matching the specified parent type argument.</returns>
        public static DependencyObject GetParentByBaseType(DependencyObject child, Type parentType)
        {
            DependencyObject parent = VisualTreeHelper.GetParent(child);

            if (parent != null)
            {
                Type parentObjectType = parent.GetType();

                // Walks the parent's inheritance chain until it reaches parentType or runs out of
                // base types, so any ancestor deriving from parentType matches.
                while (parentObjectType != parentType && parentObjectType != null)
                {
                    parentObjectType = parentObjectType.BaseType;
                }

                if (parentObjectType == parentType)
                {
                    return parent;
                }
                else
                {
                    return GetParentByBaseType(parent, parentType);
                }
            }
            return null;
        }
    }
}
