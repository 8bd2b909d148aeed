using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Documents.Flows.Controls
{
	/// <summary>
	/// Custom panel control that will layout its children according to their <see cref="TopProperty"/> and <see cref="LeftProperty"/> attached properties.
	/// </summary>
	public class FlowPanel : Panel
	{
		/// <summary>
		/// Identifies the <see cref="LeftProperty"/> attached property.
		/// </summary>
		public static readonly DependencyProperty LeftProperty =
			 DependencyProperty.RegisterAttached("Left",
				typeof(int),
				typeof(FlowPanel),
				new PropertyMetadata(0, OnPositioningChanged));

		/// <summary>
		/// Identifies the <see cref="TopProperty"/> attached property.
		/// </summary>
		public static readonly DependencyProperty TopProperty =
			 DependencyProperty.RegisterAttached("Top",
				typeof(int),
				typeof(FlowPanel),
				new PropertyMetadata(0, OnPositioningChanged));

		/// <summary>
		/// Gets the length of the top offset for the specified element.
		/// </summary>
		/// <param name="element">The element to get the length for.</param>
		/// <returns>The amount of the offset.</returns>
		public static int GetTop(DependencyObject element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			// The cast holds because both properties are registered as int with default 0. An
			// element with no value set sits at 0.
			return (int)element.GetValue(TopProperty);
		}

		/// <summary>
		/// Sets the length of the top offset for the specified element.
		/// </summary>
		/// <param name="element">The element to set the attached property on.</param>
		/// <param name="length">The offset.</param>
		public static void SetTop(DependencyObject element, int length)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			element.SetValue(TopProperty, length);
		}

		/// <summary>
		/// Gets the length of the left offset for the specified element.
		/// </summary>
		/// <param name="element">The element to get the length for.</param>
		/// <returns>The amount of the offset.</returns>
		public static int GetLeft(DependencyObject element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			return (int)element.GetValue(LeftProperty);
		}

		/// <summary>
		/// Sets the length of the left offset for the specified element.
		/// </summary>
		/// <param name="element">The element to set the attached property on.</param>
		/// <param name="length">The offset.</param>
		public static void SetLeft(DependencyObject element, int length)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			element.SetValue(LeftProperty, length);
		}

		/// <summary>
		/// Adds the given element to the FrontElements collection to be brought to front.
		/// </summary>
		/// <param name="element">The element to bring to front.</param>
		public void AddFrontElement(UIElement element)
		{
			// HashSet.Add returns false for an element already present, so repeated calls raise
			// the z-index only once and never stack.
			if (_frontElements.Add(element))
			{
				// increase the zIndex of the element
				Canvas.SetZIndex(element, Canvas.GetZIndex(element) + 1);
			}
		}

		/// <summary>
		/// Removes the given element from the FrontElements collection.
		/// </summary>
		/// <param name="element">The element to remove from the front.</param>
		public void RemoveFrontElement(UIElement element)
		{
			// Only elements added through AddFrontElement are lowered, so each add and remove pair
			// leaves the z-index where it started.
			if (_frontElements.Remove(element))
			{
				// decrease the zIndex of the element
				Canvas.SetZIndex(element, Canvas.GetZIndex(element) - 1);
			}
		}

		/// <summary>
		/// Clears the FrontElements collection.
		/// </summary>
		public void ClearFrontElements()
		{
			// Each member is lowered exactly once, undoing its single raise. The loop only changes
			// z-indexes, not the set, so enumeration stays valid.
			foreach (var element in _frontElements)
			{
				// decrease the zIndex of the element
				Canvas.SetZIndex(element, Canvas.GetZIndex(element) - 1);
			}
			// Clearing must come after the loop, or the elements whose z-index needs restoring
			// would be lost.
			_frontElements.Clear();
		}

		/// <summary>
		/// Provides the behavior for the Measure pass of Silverlight layout. Classes can override this method to define their own Measure pass behavior.
		/// </summary>
		/// <param name="availableSize">The available size that parent elements can give to child elements.</param>
		/// <returns>The size that this object determines it needs during layout, based on its calculations of child object allotted sizes.</returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			// Give children infinite space, so that they can grow!
			Size size = new Size(double.PositiveInfinity, double.PositiveInfinity);

			// Call measure on all children to determine their desired size.
			for (int i = 0; i < this.Children.Count; ++i)
			{
				UIElement child = this.Children[i];

				if (child != null)
				{
					child.Measure(size);
				}
			}

			// We don't use the available size for anything, so we return an empty size to set the DesiredSize to zero.
			return new Size();
		}

		/// <summary>
		/// Provides the behavior for the Arrange pass of Silverlight layout. Classes can override this method to define their own Arrange pass behavior.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
		/// <returns>The actual size that is used after the element is arranged in layout.</returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			// Arrange all the children.
			for (int i = 0; i < this.Children.Count; ++i)
			{
				UIElement child = this.Children[i];

				if (child != null)
				{
					// Arrange the child at the position given by its attached properties.
					child.Arrange(FlowPanel.GetElementBounds(child));
				}
			}

			// The panel claims all the space offered, even though its desired size is zero.
			return finalSize;
		}

		/// <summary>
		/// Gets the bounds that an element will be arranged in based on its <see cref="TopProperty"/>
		/// and <see cref="LeftProperty"/> attached properties.
		/// </summary>
		/// <param name="element">The element for which to get the <see cref="Rect"/>.</param>
		/// <returns>Returns the predicted bounds of the element.</returns>
		private static Rect GetElementBounds(UIElement element)
		{
			double left = 0;
			double top = 0;

			int fixedLeft = GetLeft(element);
			if (!double.IsNaN(fixedLeft))
			{
				left = fixedLeft;
			}

			int fixedTop = GetTop(element);
			if (!double.IsNaN(fixedTop))
			{
				top = fixedTop;
			}
			// DesiredSize comes from measuring with infinite space, so each child gets its natural
			// size whatever the panel's size. For example, Left 40, Top 25 and a desired size of
			// 100x30 give Rect(40, 25, 100, 30).
			return new Rect(new Point(left, top), element.DesiredSize);
		}

		/// <summary>
		/// Called when the <see cref="LeftProperty"/> or <see cref="TopProperty"/> attached property of an element changes.
		/// </summary>
		/// <param name="d">The element whose position changed.</param>
		/// <param name="e">The event data.</param>
		private static void OnPositioningChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Trigger a relayout of this container to update the position of the child inside it.

			UIElement childElement = d as UIElement;

			// The property can be set on any DependencyObject. Without a UIElement there is
			// nothing to lay out.
			if (childElement != null)
			{
				// Only a FlowPanel visual parent reacts. An element not yet in the tree is
				// skipped, and its value is read on the next arrange anyway.
				FlowPanel parent = VisualTreeHelper.GetParent(childElement) as FlowPanel;
				if (parent != null)
				{
					// Arrange alone is enough, because a new offset does not change the child's
					// measured size.
					parent.InvalidateArrange();
				}
			}
		}

		// private data
		private HashSet<UIElement> _frontElements = new HashSet<UIElement>();
	}
}
