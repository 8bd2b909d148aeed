/*
 * Draws the selection and hover chrome for an items control in the designer and keeps it in step
 * with its child adorners. Children report their state through OnChildSelected/OnChildUnSelected
 * and OnChildHovered/OnChildUnHovered. These calls set the IsChildSelected and IsChildHovered
 * dependency properties, whose change callbacks switch visual states and, for selection, notify
 * every child. The adorner's own selection and hover changes are pushed down to every entry in
 * Children. A PaddingClipBehavior lives as long as the adorner and is reattached to the
 * SelectedPadding template part on each template application, so padding set earlier carries over.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics.Prototypes.Extensions.Behaviors;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Bootstrap
{
    public class ItemsControlSubSelectionAdorner : ItemSubSelectionAdorner
    {
        public static readonly DependencyProperty IsChildSelectedProperty = DependencyProperty.Register(
            "IsChildSelected",
            typeof (bool),
            typeof (ItemsControlSubSelectionAdorner),
            new PropertyMetadata(false, OnIsChildSelectedChanged));

        public static readonly DependencyProperty IsChildHoveredProperty = DependencyProperty.Register(
            "IsChildHovered",
            typeof (bool),
            typeof (ItemsControlSubSelectionAdorner),
            new PropertyMetadata(false, OnIsChildHoveredChanged));

        /// <summary>
        /// Adorners that receive the parent selection, hover and child-selection notifications sent
        /// below; exposed through Children.
        /// </summary>
        private readonly ObservableCollection<ItemSubSelectionAdorner> _children;
        /// <summary>
        /// Children currently reporting selection. As a set, a duplicate report counts once, so
        /// IsChildSelected is true exactly while this set is non-empty.
        /// </summary>
        private readonly HashSet<ItemSubSelectionAdorner> _selectedChildren;
        private readonly PaddingClipBehavior _clip;
        private FrameworkElement _selectedPadding;
        /// <summary>
        /// Last child that reported hover; only that same child's unhover clears IsChildHovered.
        /// </summary>
        private ItemSubSelectionAdorner _hoveredChild;

        public ItemsControlSubSelectionAdorner(IHierarchicalItem itemsControl, ItemsControlSubSelectionAdorner parent)
            : base(itemsControl, parent)
        {
            DefaultStyleKey = typeof (ItemsControlSubSelectionAdorner);

            _children = new ObservableCollection<ItemSubSelectionAdorner>();
            _selectedChildren = new HashSet<ItemSubSelectionAdorner>();
            _clip = new PaddingClipBehavior();
        }

        public ObservableCollection<ItemSubSelectionAdorner> Children
        {
            get { return _children; }
        }

        public bool IsChildSelected
        {
            get { return (bool) GetValue(IsChildSelectedProperty); }
            private set { SetValue(IsChildSelectedProperty, value); }
        }

        public bool IsChildHovered
        {
            get { return (bool) GetValue(IsChildHoveredProperty); }
            private set { SetValue(IsChildHoveredProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Only a true flag is replayed into the new template's visual states; a false flag
            // leaves the template in whatever state it starts in.
            bool childHovered = IsChildHovered;
            if (childHovered) 
                UpdateChildHoveredState(childHovered);
            
            
            bool childSelected = IsChildSelected;
            if (childSelected) UpdateChildSelectedState(childSelected);

            

            // Detaching first takes the clip off any part from a previous template. If
            // SelectedPadding is missing, the clip stays detached but keeps its padding values.
            _clip.Detach();
            _selectedPadding = GetTemplateChild("SelectedPadding") as FrameworkElement;
            if (_selectedPadding != null) _clip.Attach(_selectedPadding);
        }

        /// <summary>
        /// Only records the values on the clip behavior, which exists from construction, so this
        /// may be called before any template is applied.
        /// </summary>
        internal override void SetPadding(Thickness padding, double multiplier)
        {
            _clip.Padding = padding;
            _clip.Multiplier = multiplier;
        }

        internal void OnChildSelected(ItemSubSelectionAdorner child)
        {
            // Add returns false for a child already in the set, so a repeated report changes
            // nothing.
            if (_selectedChildren.Add(child)) 
                IsChildSelected = true;
        }

        internal void OnChildUnSelected(ItemSubSelectionAdorner child)
        {
            // Example: with A and B selected, unselecting A leaves a count of 1 and
            // IsChildSelected stays true. Unselecting a child that was never added is ignored.
            if (_selectedChildren.Remove(child)) 
                IsChildSelected = _selectedChildren.Count > 0;
        }

        internal void OnChildHovered(ItemSubSelectionAdorner child)
        {
            // A new hover replaces the previous child without waiting for that child's unhover.
            _hoveredChild = child;
            IsChildHovered = true;
        }

        internal void OnChildUnHovered(ItemSubSelectionAdorner child)
        {
            // Example: hover A, then hover B, then unhover A. A is no longer the tracked child, so
            // IsChildHovered stays true for B.
            if (_hoveredChild == child)
            {
                _hoveredChild = null;
                IsChildHovered = false;
            }
        }

        protected override void OnSelectedChanged(bool selected)
        {
            base.OnSelectedChanged(selected);
            // Each child is told the new parent selection after the base handling has run.
            foreach (ItemSubSelectionAdorner child in _children) child.OnParentSelectedChanged(selected);
        }

        protected override void OnHoveredChanged(bool hovered)
        {
            base.OnHoveredChanged(hovered);
            foreach (ItemSubSelectionAdorner child in _children) child.OnParentHoveredChanged(hovered);
        }

        protected virtual void OnIsChildSelectedChanged(bool childSelected)
        {
            UpdateChildSelectedState(childSelected);
            // Every child hears when the set of selected children turns empty or non-empty.
            foreach (ItemSubSelectionAdorner child in _children) child.OnParentChildSelectedChanged(childSelected);
        }

        protected virtual void OnIsChildHoveredChanged(bool childHovered)
        {
            UpdateChildHoveredState(childHovered);
        }

        /// <summary>
        /// WPF invokes these callbacks only on an actual value change, so assigning true twice does
        /// not re-enter the handlers.
        /// </summary>
        private static void OnIsChildSelectedChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            ((ItemsControlSubSelectionAdorner) d).OnIsChildSelectedChanged((bool) e.NewValue);
        }

        private static void OnIsChildHoveredChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            ((ItemsControlSubSelectionAdorner) d).OnIsChildHoveredChanged((bool) e.NewValue);
        }

        /// <summary>
        /// The state names must match those defined in the control template; passing true lets the
        /// transition animate.
        /// </summary>
        private void UpdateChildSelectedState(bool childSelected)
        {
            if (childSelected) VisualStateManager.GoToState(this, "ChildSelected", true);
            else VisualStateManager.GoToState(this, "ChildNotSelected", true);
        }

        private void UpdateChildHoveredState(bool childHovered)
        {
            if (childHovered) VisualStateManager.GoToState(this, "ChildHovered", true);
            else VisualStateManager.GoToState(this, "ChildNotHovered", true);
        }
    }
}
