/*
 * Finds elements in the visual tree by dotted label paths for test code. Labels live in the
 * attached Label property, and SetLabel stores them only while InTestMode is true. GetElement
 * walks one segment at a time from a root, by default UIElementExtensions.RootVisual, and narrows
 * to a single labeled child per step. GetElements widens each step to every labeled child of every
 * current match. Both throw ArgumentException for a missing segment unless told not to; in that
 * case they return null or an empty array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Extensions
{
    public static class Test
    {
        public static bool InTestMode { get; set; }

        public static readonly DependencyProperty LabelProperty = DependencyProperty.RegisterAttached(
            "Label",
            typeof(string), typeof(Test), null);

        public static string GetLabel(UIElement target)
        {
            return (string)target.GetValue(LabelProperty);
        }

        public static void SetLabel(UIElement target, string value)
        {
            // Labels set while InTestMode is false are dropped, and turning the mode on later does
            // not restore them.
            if(InTestMode)
            {
                target.SetValue(LabelProperty, value);
            }
        }

        public static FrameworkElement GetElement(string label = null, bool throwExceptionIfNotFound = true)
        {
            return GetElement<FrameworkElement>(label, throwExceptionIfNotFound);
        }

        public static T GetElement<T>(string label = null, bool throwExceptionIfNotFound = true) where T : UIElement
        {
            return GetElement<T>(UIElementExtensions.RootVisual, label, throwExceptionIfNotFound);
        }

        public static FrameworkElement GetElement(UIElement root, string label = null, bool throwExceptionIfNotFound = true)
        {
            return GetElement<FrameworkElement>(root, label, throwExceptionIfNotFound);
        }

        public static T GetElement<T>(UIElement root, string label = null, bool throwExceptionIfNotFound = true) where T : UIElement
        {
            T ret;

            if (string.IsNullOrEmpty(label))
            {
                // With no path, the child is picked by type alone through FindVisualChildByType.
                ret = root.FindVisualChildByType<T>();
            }
            else
            {
                string[] labels = label.Split('.');
                foreach (string item in labels)
                {
                    string itemLabel;
                    int parameter = -1;
                    int pos = item.IndexOf('[');
                    if (pos != -1)
                    {
                        // Takes the text between '[' and the last character as the index, so
                        // "Row[12]" with pos 3 and length 7 gives Substring(4, 2) = "12" and label
                        // "Row"; int.Parse throws on a non-number.
                        parameter = int.Parse(item.Substring(pos + 1, item.Length - pos - 2));
                        itemLabel = item.Substring(0, pos);
                    }
                    else
                    {
                        itemLabel = item;
                    }

                    var enumerable = root.FindVisualChildrenByType<UIElement>().Where(child => GetLabel(child) == itemLabel);
                    if(parameter == -1)
                    {
                        // Without an index, SingleOrDefault throws InvalidOperationException when
                        // two children share the label, so plain segments must be unique.
                        root = enumerable.SingleOrDefault();
                    }
                    else
                    {
                        // With an index, [0] is the first match, and an index past the end yields
                        // null.
                        root = enumerable.Skip(parameter).FirstOrDefault();
                    }

                    if (root == null)
                    {
                        if (throwExceptionIfNotFound)
                        {
                            throw new ArgumentException(EX.ItemOfPathWasNotFound(item, label));
                        }
                        return null;
                    }
                }
                // Only the final element is type-checked; intermediate segments may be any
                // UIElement.
                ret = root as T;
            }
            if (ret == null && throwExceptionIfNotFound)
            {
                // Also raised on the no-label path when nothing of type T is found; root's type is
                // then reported.
                throw new ArgumentException(EX.FoundElementIsNotOfType(label, typeof(T), root.GetType()));
            }

            return ret;
        }

        public static IEnumerable<FrameworkElement> GetElements(UIElement root, string label = null, bool throwIfNotFound = true)
        {
            return GetElements<FrameworkElement>(root, label, throwIfNotFound);
        }

        /// <summary>
        /// Each segment collects matches under every current match. [n] keeps only the match at n:
        /// "Row[1]" over three rows gives row two.
        /// </summary>
        public static IEnumerable<T> GetElements<T>(UIElement root, string label = null, bool throwIfNotFound = true) where T : UIElement
        {
            if (string.IsNullOrEmpty(label))
            {
                // The result is wrapped as a one-element array, whatever FindVisualChildByType
                // returns.
                return new[] { root.FindVisualChildByType<T>() };
            }

            IList<UIElement> ret = new[] { root };
            string[] labels = label.Split('.');
            foreach (string item in labels)
            {
                string itemLabel;
                int parameter = -1;
                int pos = item.IndexOf('[');
                if (pos != -1)
                {
                    parameter = int.Parse(item.Substring(pos + 1, item.Length - pos - 2));
                    itemLabel = item.Substring(0, pos);
                }
                else
                {
                    itemLabel = item;
                }

                ret = ret.SelectMany(e => e.FindVisualChildrenByType<UIElement>().Where(child => GetLabel(child) == itemLabel)).ToList();
                if (parameter != -1)
                {
                    // The index counts across the combined matches of all current parents, not per
                    // parent.
                    ret = ret.Skip(parameter).Take(1).ToList();
                }

                if (ret.Count == 0)
                {
                    if (throwIfNotFound)
                    {
                        throw new ArgumentException(EX.ItemOfPathWasNotFound(item, label));
                    }
                    // Stops at the first empty step; later segments are not tried.
                    return new T[0];
                }
            }
            return EnumerableExtensions.Cast<T>(ret);
        }
    }
}
