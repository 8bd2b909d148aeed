using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Extensions
{
	/// <summary>
	/// Provides headless test support for locating test objects in the UI.
	/// </summary>
	public static class Test
	{
		/// <summary>
		/// Attached label used to find elements by path. It has no default value, so unlabelled
		/// elements report null.
		/// </summary>
		public static readonly DependencyProperty LabelProperty = DependencyProperty.RegisterAttached("Label", typeof(string), typeof(Test), null);

		/// <summary>
		/// Turns test mode on or off. Some features may be diabled as a result.
		/// </summary>
		public static bool InTestMode { get; set; }

		/// <summary>
		/// Gets the label previously set on an element via <see cref="SetLabel"/>.
		/// </summary>
		/// <param name="target">The target.</param>
		/// <returns></returns>
		public static string GetLabel(UIElement target)
		{
			return (string)target.GetValue(LabelProperty);
		}

		/// <summary>
		/// Sets a label on an element so that it can be quickly located without needing to know its position in the visual or logical trees. Only works if <see cref="InTestMode"/> is <c>true</c>.
		/// </summary>
		/// <param name="target">The target.</param>
		/// <param name="value">The string value of the label.</param>
		public static void SetLabel(UIElement target, string value)
		{
			// Outside test mode, labels are silently not set, so lookups by label find nothing.
			if (InTestMode)
			{
				target.SetValue(LabelProperty, value);
			}
		}

		/// <summary>
		/// Gets the first element of type <see cref="FrameworkElement"/> within the root, matching the label if there is one.
		/// </summary>
		/// <param name="label">The label of the element to find.</param>
		/// <param name="throwExceptionIfNotFound">If <c>true</c>, an exception will be thrown if the element was not found.</param>
		/// <returns></returns>
		public static FrameworkElement GetElement(string label = null, bool throwExceptionIfNotFound = true)
		{
			return GetElement<FrameworkElement>(label, throwExceptionIfNotFound);
		}

		/// <summary>
		/// Gets the specified element of type parameter T from the root.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="label">The label of the element to find.</param>
		/// <param name="throwExceptionIfNotFound">If <c>true</c>, an exception will be thrown if the element was not found.</param>
		/// <returns></returns>
		public static T GetElement<T>(string label = null, bool throwExceptionIfNotFound = true) where T : UIElement
		{
			return GetElement<T>(UIElementExtensions.RootVisual, label, throwExceptionIfNotFound);
		}


		/// <summary>
		/// Gets the first element of type <see cref="FrameworkElement"/> within the root, matching the label if there is one.
		/// </summary>
		/// <param name="root">The element that is the root to find the child within.</param>
		/// <param name="label">The label of the element to find.</param>
		/// <param name="throwExceptionIfNotFound">If <c>true</c>, an exception will be thrown if the element was not found.</param>
		/// <returns></returns>
		public static FrameworkElement GetElement(UIElement root, string label = null, bool throwExceptionIfNotFound = true)
		{
			return GetElement<FrameworkElement>(root, label, throwExceptionIfNotFound);
		}

		/// <summary>
		/// Gets the specified element of type parameter T from the root.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="root">The element that is the root to find the child within.</param>
		/// <param name="label">The label of the element to find.</param>
		/// <param name="throwExceptionIfNotFound">If <c>true</c>, an exception will be thrown if the element was not found.</param>
		/// <returns></returns>
		public static T GetElement<T>(UIElement root, string label = null, bool throwExceptionIfNotFound = true)
			where T : UIElement
		{
			T result;

			// With no label, the first child of type T below the root is returned.
			if (String.IsNullOrEmpty(label))
			{
				result = root.FindVisualChildByType<T>();
			}
			else
			{
				// The label is a dotted path, one segment per level, for example "panel.list[2]".
				var items = label.Split('.');

				foreach (var item in items)
				{
					// check for name[i] where i is an index to support multiple true childrens
					int index = -1;
					int iOpen = item.IndexOf('[');

					string itemLabel;

					// check to see if there is an array index for the element being searched for
					if (iOpen != -1)
					{
						// For "name[i]", the text between the brackets is parsed as i. A malformed
						// index makes int.Parse throw.
						index = int.Parse(item.Substring(iOpen + 1, item.Length - iOpen - 2));
						itemLabel = item.Substring(0, iOpen);
					}
					else
					{
						itemLabel = item;
					}

		            // Labelled children are searched anywhere beneath the current root.
		            IEnumerable<UIElement> eligibleChildren = root.FindVisualChildrenByType<UIElement>(null, false)
		                .Where(child => GetLabel(child) == itemLabel);

					if (index == -1)
					{
						// look for a child element in the hierarchy with the first level item label that matches
						root = eligibleChildren.SingleOrDefault();
					}
					else
					{
						root = eligibleChildren.Skip(index).FirstOrDefault();
					}

					if (root == null)
					{
                        // When not throwing, the search stops and null is returned.
                        if (throwExceptionIfNotFound)
                        {
                            throw new ArgumentException(EX.ItemOfPathWasNotFound(item, label));
                        }
                        break;
                    }
                }

				// this will be null if the element wasn't found, or if it was found but not of the desired type <typeparamref name="T"/>
				result = root as T;
			}

			if (result == null && throwExceptionIfNotFound)
			{
				// When no label was given, the message reports the root's type, not the label.
				throw new ArgumentException(EX.FoundElementIsNotOfType(label, typeof(T), root.GetType()));
			}

			return result;
		}

		/// <summary>
		/// Gets the elements of type <see cref="FrameworkElement"/> within the root, matching the label if there is one.
		/// </summary>
		/// <param name="root">The element that is the root to find the child within.</param>
		/// <param name="label">The label of the element to find.</param>
		/// <param name="throwIfNotFound">If <c>true</c>, an exception will be thrown if the element was not found.</param>
		/// <returns></returns>
		public static IEnumerable<FrameworkElement> GetElements(UIElement root, string label = null, bool throwIfNotFound = true)
		{
			return GetElements<FrameworkElement>(root, label, throwIfNotFound);
		}

		/// <summary>
		/// Gets the specified elements of type parameter T from the root.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="root">The element that is the root to find the child within.</param>
		/// <param name="label">The label of the element to find.</param>
		/// <param name="throwIfNotFound">If <c>true</c>, an exception will be thrown if the element was not found.</param>
		/// <returns></returns>
		public static IEnumerable<T> GetElements<T>(UIElement root, string label = null, bool throwIfNotFound = true)
			where T : UIElement
		{
			if (String.IsNullOrEmpty(label))
			{
				// With no label, the result is a one-item sequence whose item may be null.
				return new[] { root.FindVisualChildByType<T>() };
			}

            IList<UIElement> elements = new UIElement[] { root };
			var itemLabels = label.Split('.');

			foreach (var item in itemLabels)
			{
				// check for name[i] where i is an index to support multiple true childrens
				int index = -1;
				int iOpen = item.IndexOf('[');

				string itemLabel;

				// check to see if there is an array index for the element being searched for
				if (iOpen != -1)
				{
					index = int.Parse(item.Substring(iOpen + 1, item.Length - iOpen - 2));
					itemLabel = item.Substring(0, iOpen);
				}
				else
				{
					itemLabel = item;
				}

                // Each segment searches beneath every match from the previous segment, so matches
                // widen across branches.
                elements = elements
                    .SelectMany(e => e.FindVisualChildrenByType<UIElement>(null, false)
                        .Where(child => GetLabel(child) == itemLabel))
                    .ToList();

				if (index != -1)
				{

					// An index keeps only the match at that index, as GetElement does.
					elements = elements.Skip(index).Take(1).ToList();
				}

				if (elements.Count == 0)
				{
					if (throwIfNotFound)
					{
						throw new ArgumentException(EX.ItemOfPathWasNotFound(item, label));
					}
					else
					{
						return new T[0];
					}
				}
			}

			// Cast throws on enumeration if a match is not a T.
			return elements.Cast<T>();
		}

	}
}
