/*
 * Items control that hosts the field items of one pivot header area. It picks each container type
 * from the item's view-model interface and from whether advanced filtering is on over a data
 * source that supports filters. Each prepared container gets its item as Content and, if it is a
 * field item, this control as Owner. Cleared containers have their drag sources and event triggers
 * removed. The template's ScrollViewer feeds ScrollableWidth into ScrollWidth, two repeat buttons
 * scroll by a tenth of it, and visual states track Empty or NonEmpty and Normal or Disabled.
 */
using System;



using System.Collections.Specialized;

using System.Windows;

using System.Windows.Controls;

using System.Windows.Controls.Primitives;

using System.Linq;

using System.Windows.Media;

using Infragistics.Olap;

using Infragistics.Olap.Data;

using Infragistics.Olap.Schemas;

using System.Windows.Data;

using Infragistics.Controls.Grids.AutomationPeers;

using System.Windows.Automation.Peers;

using Infragistics.DragDrop;



namespace Infragistics.Controls.Grids.Primitives

{
	/// <summary>

	/// Represents a control that contains the CalculatedFieldItemControl, FieldMeasuresItemControl, 

	/// FilterFieldItemControl and MeasureFieldItemControl.

	/// </summary>

	[TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]

	[TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]

	public class FieldsDropAreaControl : ItemsControl

	{

		#region Constructor

		public FieldsDropAreaControl()
		{
			this.DefaultStyleKey = typeof(FieldsDropAreaControl);
			// Starts collapsed. ScrollWidthChanged makes it visible once the scrollable width
			// becomes positive.
			this.ComputedHorizontalScrollBarVisibility = Visibility.Collapsed;
			this.IsEnabledChanged += this.FieldsDropAreaControl_IsEnabledChanged;
		}

		private void FieldsDropAreaControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Only the enabled state group is updated here; EnsureVisualState sets both groups.
			var state = this.IsEnabled ? "Normal" : "Disabled";
			VisualStateManager.GoToState(this, state, false);
		}

		#endregion // Constructor

		#region Static Method
		/// <summary>
		/// Depth-first walk over the visual children. The first child in a sibling list that has a
		/// drag source loses its event triggers and the drag source, and the return then ends the
		/// scan of that list and skips the child's subtree. Parent levels still continue with their
		/// own next children.
		/// </summary>
		internal static void SetDropSourceToNull(object originalSource)
		{
			var oDep = originalSource as DependencyObject;
			
			if (oDep!=null)
			{
				int childCount = VisualTreeHelper.GetChildrenCount(oDep);
				for (int i = 0; i < childCount; i++)
				{
					var child = VisualTreeHelper.GetChild(oDep, i);

					var ds = DragDropManager.GetDragSource(child);
					if (ds != null)
					{
						 XamEventTriggerCollection eventTriggers = XamTriggers.GetEventTriggers(ds);
                        if (eventTriggers != null)
                        {
                            // Each trigger is detached before the collection is cleared and
                            // removed from the drag source.
                            foreach (XamEventTriggerBase xet in eventTriggers)
                            {
                                xet.Detach();
                            }
                            eventTriggers.Clear();
                            ds.SetValue(XamTriggers.EventTriggersProperty, null);
                        }
						child.ClearValue(DragDropManager.DragSourceProperty);
						DragDropManager.SetDragSource(child, null);
						return;
					}
					SetDropSourceToNull(child);
				}
			}
		}

		#endregion //Static Method

		#region Dependency Properties



		public static readonly DependencyProperty ComputedHorizontalScrollBarVisibilityProperty =

			DependencyProperty.Register("ComputedHorizontalScrollBarVisibility",

										typeof(Visibility),

										typeof(FieldsDropAreaControl),

										null);



		public static readonly DependencyProperty EmptyContentProperty =

			DependencyProperty.Register("EmptyContent",

										typeof(object),

										typeof(FieldsDropAreaControl),

										new PropertyMetadata(null));



		/// <summary>
		/// Bound one-way to the ScrollViewer's ScrollableWidth in OnApplyTemplate. Its setter is
		/// internal.
		/// </summary>
		public static readonly DependencyProperty ScrollWidthProperty =

			DependencyProperty.Register("ScrollWidth",

										typeof(double),

										typeof(FieldsDropAreaControl),

										new PropertyMetadata(ScrollWidthChanged));
		#endregion // Dependency Properties

		#region Properties

		#region Public Properties

		/// <summary>

		/// Gets or sets whether the ScrollWidthProperty is visible.

		/// </summary>

		public Visibility ComputedHorizontalScrollBarVisibility
		{
			get { return (Visibility)this.GetValue(ComputedHorizontalScrollBarVisibilityProperty); }
			set { this.SetValue(ComputedHorizontalScrollBarVisibilityProperty, value); }
		}



		/// <summary>

		/// Gets the PivotPartType.

		/// </summary>

		public virtual PivotPartType DropTargetType

		{

			get { return XamPivotGrid.GetPivotPartType(this); }

		}



		/// <summary>

		/// Gets or sets the EmptyContent.

		/// </summary>

		public object EmptyContent
		{
			get { return this.GetValue(EmptyContentProperty); }
			set { this.SetValue(EmptyContentProperty, value); }
		}



		/// <summary>

		/// Gets or sets the ScrollWidth.

		/// </summary>

		public double ScrollWidth

		{

			get { return (double)this.GetValue(ScrollWidthProperty); }

			internal set { this.SetValue(ScrollWidthProperty, value); }

		}

		#endregion // Public Properties

		#region Private Properties

		private static void ScrollWidthChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			// Only PivotGridFieldsDropAreaControl instances get their visibility updated; other
			// instances keep the Collapsed value set in the constructor. Example: width 0 gives
			// Collapsed, and width 35 gives Visible.
			PivotGridFieldsDropAreaControl control = obj as PivotGridFieldsDropAreaControl;

			if (control != null)
			{
				control.ComputedHorizontalScrollBarVisibility = ((double)(e.NewValue) > 0) ? Visibility.Visible : Visibility.Collapsed;
			}
		}
		#endregion // Private Properties

		#region Internal Properties

		internal virtual IPivotViewModel PivotViewModel { get; set; }


		internal System.Windows.Controls.Panel ItemsHost

		{

			get

			{
				// The items panel is found on demand as the visual parent of the first container
				// and then cached. It returns null, without caching, while there are no items or
				// the first container is not generated yet.
				if (_itemsHost == null)
				{
					if (this.Items.Count <= 0)
					{
						return null;
					}
					DependencyObject container = this.ItemContainerGenerator.ContainerFromIndex(0);
					if (container == null)
					{
						return null;
					}
					this._itemsHost = VisualTreeHelper.GetParent(container) as System.Windows.Controls.Panel;
				}
				return this._itemsHost;
			}

		}



		internal virtual HeaderAreaSettings Settings
		{

			get { return null; }

		}
		#endregion // Internal Properties

		#endregion // Properties

		#region Members

		private System.Windows.Controls.Panel _itemsHost;
		private ScrollViewer _scrollViewerElement;
		private RepeatButton _leftButton;
		private RepeatButton _rightButton;
		#endregion // Members

		#region Functionality

		/// <summary>

		/// Applies the ControlTemplate.

		/// </summary>

		public override void OnApplyTemplate()
		{
			// The cached panel is dropped because the new template may produce a different one.
			this._itemsHost = null;

			base.OnApplyTemplate();



			this.EnsureVisualState();

			
			// Handlers are removed from the old buttons before the new parts are fetched. This way
			// a reapplied template leaves no handlers on the old buttons and does not hook the new
			// ones twice.
			if (this._leftButton != null)
			{
				this._leftButton.Click -= this.LeftButton_Scroll;
			}

			if (this._rightButton != null)
			{
				this._rightButton.Click -= this.RightButton_Scroll;
			}

			this._scrollViewerElement = this.GetTemplateChild("scrollViewer") as ScrollViewer;
			if (this._scrollViewerElement != null)
			{
				// The template part must be named "scrollViewer". Without it, ScrollWidth keeps
				// its current value and the buttons do nothing.
				var eventBinding = new Binding("ScrollableWidth")
				{
					Source = this._scrollViewerElement,
					Mode = BindingMode.OneWay
				};
				this.SetBinding(FieldsDropAreaControl.ScrollWidthProperty, eventBinding);
			}

			this._leftButton = this.GetTemplateChild("leftRepeat") as RepeatButton;
			if (this._leftButton != null)
			{
				this._leftButton.Click += this.LeftButton_Scroll;
			}

			this._rightButton = this.GetTemplateChild("rightRepeat") as RepeatButton;
			if (this._rightButton != null)
			{
				this._rightButton.Click += this.RightButton_Scroll;
			}
		}

		private void LeftButton_Scroll(object sender, RoutedEventArgs e)
		{
			if (this._scrollViewerElement != null)
			{
				// Each click moves by a tenth of the scrollable width, clamped at 0. Example:
				// ScrollableWidth 500, offset 30; 30 - 50 = -20, which becomes 0.
				double chunk = this._scrollViewerElement.ScrollableWidth / 10;
				double newHorizontalOffset = this._scrollViewerElement.HorizontalOffset - chunk;
				if (newHorizontalOffset < 0) newHorizontalOffset = 0;
				this._scrollViewerElement.ScrollToHorizontalOffset(newHorizontalOffset);
			}
		}

		private void RightButton_Scroll(object sender, RoutedEventArgs e)
		{
			if (this._scrollViewerElement != null)
			{
				double chunk = this._scrollViewerElement.ScrollableWidth / 10;
				double newHorizontalOffset = this._scrollViewerElement.HorizontalOffset + chunk;
				// The offset is clamped at the scrollable width. Example: ScrollableWidth 500,
				// offset 480; 480 + 50 = 530, which becomes 500.
				if (newHorizontalOffset > this._scrollViewerElement.ScrollableWidth) newHorizontalOffset = this._scrollViewerElement.ScrollableWidth;
				this._scrollViewerElement.ScrollToHorizontalOffset(newHorizontalOffset);
			}
		}

		/// <summary>

		/// Gets the <see cref="System.Windows.DependencyObject"/>

		/// </summary>

		/// <returns>The <see cref="System.Windows.DependencyObject"/></returns>
		protected override DependencyObject GetContainerForItemOverride()
		{
			// The override is not given the item, so it searches for the first item that has no
			// container yet and chooses by that item's type. An item without a container that
			// matches none of the interfaces is passed over, and if nothing matches, a plain
			// ContentControl is returned.
			IPivotViewModel parentViewModel = this.PivotViewModel;
			// Requires a view model, EnableAdvancedFiltering set to true, and a data source that
			// implements ISupportFilters. Example: a measure item under these conditions gets a
			// MeasureFilterFieldItemControl.
			bool supportTransactions = parentViewModel != null && parentViewModel.EnableAdvancedFiltering && parentViewModel.DataSource is ISupportFilters;
			foreach (object item in this.Items)
			{

				DependencyObject container = this.ItemContainerGenerator.ContainerFromItem(item);
				if (container == null)
				{
					if (item is ICalculatedItemViewModel)
					{
						return new CalculatedFieldItemControl();
					}

					if (item is IMeasureListViewModel)
					{
						return new FieldMeasuresItemControl();
					}

					if (item is IMeasureViewModel)
					{
						if (supportTransactions)
							return new MeasureFilterFieldItemControl();
						else
							return new MeasureFieldItemControl();
					}

					if (item is IFilterViewModel)
					{
						if (supportTransactions)
							return new AdvancedFilterFieldItemControl();
						else
							return new FilterFieldItemControl();
					}
				}
			}
			return new ContentControl();
		}



		/// <summary>

		/// Determines whether the specified item is (or is eligible to be) its own container.

		/// </summary>

		/// <returns>true if the item is (or is eligible to be) its own container; otherwise, false.</returns>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			// Items that are already FieldItemControl instances are shown directly, and no
			// container is generated for them.
			return item is FieldItemControl;
		}



		/// <summary>

		/// Prepares the specified element to display the specified item.

		/// </summary>

		/// <param name="element">The element used to display the specified item.</param>

		/// <param name="item">The item to display.</param>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{


			((ContentControl)element).Content = item;



			if (element is FieldItemControl)
			{

				FieldItemControl fieldItemControl = element as FieldItemControl;

				// Owner lets the field item reach this drop area. For example,
				// CalculatedFieldItemControl reads Owner.PivotViewModel when committing.
				fieldItemControl.Owner = this;
			}



			base.PrepareContainerForItemOverride(element, item);
			
		}



		/// <summary>

		/// Undoes the effects of the PrepareContainerForItemOverride.

		/// </summary>

		/// <param name="element">The element.</param>

		/// <param name="item">The item.</param>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item)
		{

			base.ClearContainerForItemOverride(element, item);
			this.ClearCommand(element);
			// Removes any drag source left in the released container's visual tree.
			FieldsDropAreaControl.SetDropSourceToNull(element);
		}

		

		/// <summary>

		/// Called when the Items collection associated with the control changes.

		/// </summary>

		/// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
		{

			base.OnItemsChanged(e);
			this.EnsureVisualState();

		}



		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new FieldsDropAreaControlAutomationPeer(this);
		}



		internal static bool HasDefaultValue(DependencyObject control, DependencyProperty property)

		{

			// Returns true when no local value is set. A bound property holds a local binding
			// expression, so it counts as non-default.
			return control.ReadLocalValue(property) == DependencyProperty.UnsetValue;

		}



		private void ClearCommand(DependencyObject element)
		{

		}



		private void EnsureVisualState()

		{
			// Sets both state groups without transitions. It runs after each template application
			// and after each change to Items.
			VisualStateManager.GoToState(this, (this.Items.Count != 0) ? "NonEmpty" : "Empty", false);
			VisualStateManager.GoToState(this, (this.IsEnabled) ? "Normal" : "Disabled", false);
		}



		#endregion // Functionality



	}
}
