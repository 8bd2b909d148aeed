/*
 * Extends the item adorner for items that hold child items and keeps their child adorners in
 * Children, which ItemsSubSelectionAdorner fills. Children report upward through OnChildSelected,
 * OnChildUnSelected, OnChildHovered and OnChildUnHovered. These calls update IsChildSelected and
 * IsChildHovered, whose callbacks change this control's visual state. A change of IsChildSelected
 * is also pushed to every child as a sibling-selected state. This control's own selection and
 * hover changes are pushed down to its direct children as parent states.
 */
namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views;

    /// <summary>
    /// Adorner for a sub selection item that is also an item control.
    /// </summary>
    public class ItemsControlSubSelectionAdorner : ItemSubSelectionAdorner
    {
        #region Static Fields

        /// <summary>
        /// Set to true when any child is selected.
        /// </summary>
        public static readonly DependencyProperty IsChildSelectedProperty = DependencyProperty.Register(
            "IsChildSelected",
            typeof(bool),
            typeof(ItemsControlSubSelectionAdorner),
            new PropertyMetadata(false, OnIsChildSelectedChanged));

        /// <summary>
        /// Set to true when any child is hovered.
        /// </summary>
        public static readonly DependencyProperty IsChildHoveredProperty = DependencyProperty.Register(
            "IsChildHovered",
            typeof(bool),
            typeof(ItemsControlSubSelectionAdorner),
            new PropertyMetadata(false, OnIsChildHoveredChanged));
        #endregion

        #region Fields

        /// <summary>
        /// Filled from outside through Children.Add; used here only to forward parent and sibling
        /// states.
        /// </summary>
        private readonly ObservableCollection<ItemSubSelectionAdorner> _children;
        /// <summary>
        /// A set, so repeated selection reports for the same child count once; IsChildSelected
        /// stays true while it is non-empty.
        /// </summary>
        private readonly HashSet<ItemSubSelectionAdorner> _selectedChildren;
        /// <summary>
        /// Only one child is remembered, so hovering a second child replaces the first.
        /// </summary>
        private ItemSubSelectionAdorner _hoveredChild;
        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemsControlSubSelectionAdorner"/> class.
        /// </summary>
        /// <param name="itemsControl">Control that this adorner represents.</param>
        /// <param name="parent">Parent of this adorner if any.</param>
        public ItemsControlSubSelectionAdorner(IHierarchicalItem itemsControl, ItemsControlSubSelectionAdorner parent)
            : base(itemsControl, parent)
        {
            // Overrides the key the base constructor set, so the theme style for this type is
            // used.
            this.DefaultStyleKey = typeof (ItemsControlSubSelectionAdorner);
            _children = new ObservableCollection<ItemSubSelectionAdorner>();
            _selectedChildren = new HashSet<ItemSubSelectionAdorner>();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Children that exist in this sub selection adorner.
        /// </summary>
        public ObservableCollection<ItemSubSelectionAdorner> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// True when any child is selected.
        /// </summary>
        public bool IsChildSelected
        {
            get { return (bool)this.GetValue(IsChildSelectedProperty); }
            set { this.SetValue(IsChildSelectedProperty, value); }
        }

        /// <summary>
        /// True when a child is hovered.
        /// </summary>
        public bool IsChildHovered
        {
            get { return (bool)this.GetValue(IsChildHoveredProperty); }
            set { this.SetValue(IsChildHoveredProperty, value); }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Called when the object is applying template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base call replays the item's own states first; then the child flags are
            // replayed, again only when true.
            base.OnApplyTemplate();
            var childHovered = this.IsChildHovered;
            if (childHovered)
            {
                this.UpdateChildHoveredState(childHovered);
            }

            var childSelected = this.IsChildSelected;
            if (childSelected)
            {
                this.UpdateChildSelectedState(childSelected);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Add returns false for a child already in the set, so a duplicate report leaves the flag
        /// alone.
        /// </summary>
        internal void OnChildSelected(ItemSubSelectionAdorner child)
        {
            if (_selectedChildren.Add(child))
            {
                this.IsChildSelected = true;
            }
        }

        /// <summary>
        /// With A and B selected, unselecting A leaves a count of 1 and the flag true; unselecting
        /// B then sets it false. A child not in the set is ignored.
        /// </summary>
        internal void OnChildUnSelected(ItemSubSelectionAdorner child)
        {
            if (_selectedChildren.Remove(child))
            {
                this.IsChildSelected = _selectedChildren.Count > 0;
            }
        }

        /// <summary>
        /// No check of the previous child; if IsChildHovered is already true the property callback
        /// does not fire again.
        /// </summary>
        internal void OnChildHovered(ItemSubSelectionAdorner child)
        {
            _hoveredChild = child;
            this.IsChildHovered = true;
        }

        /// <summary>
        /// Clears only when the reporting child is the remembered one: after A then B is hovered, A
        /// leaving is ignored and only B leaving sets the flag false.
        /// </summary>
        internal void OnChildUnHovered(ItemSubSelectionAdorner child)
        {
            if (_hoveredChild == child)
            {
                _hoveredChild = null;
                this.IsChildHovered = false;
            }
        }

        /// <summary>
        /// The base runs first (z-index, own state, report to own parent); then only direct
        /// children are told, since OnParentSelectedChanged does not forward further down.
        /// </summary>
        protected override void OnSelectedChanged(bool selected)
        {
            base.OnSelectedChanged(selected);
            foreach (var child in _children)
            {
                child.OnParentSelectedChanged(selected);
            }
        }

        protected override void OnHoveredChanged(bool hovered)
        {
            base.OnHoveredChanged(hovered);
            foreach (var child in _children)
            {
                child.OnParentHoveredChanged(hovered);
            }
        }

        /// <summary>
        /// Each child, including the selected one, is told whether any sibling is selected.
        /// </summary>
        protected virtual void OnIsChildSelectedChanged(bool childSelected)
        {
            this.UpdateChildSelectedState(childSelected);
            foreach (var child in _children)
            {
                child.OnParentChildSelectedChanged(childSelected);
            }
        }

        /// <summary>
        /// Unlike selection, child hover is not pushed on to the children.
        /// </summary>
        protected virtual void OnIsChildHoveredChanged(bool childHovered)
        {
            this.UpdateChildHoveredState(childHovered);
        }

        /// <summary>
        /// The cast holds because the property is registered with this type as owner.
        /// </summary>
        private static void OnIsChildSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ItemsControlSubSelectionAdorner)d).OnIsChildSelectedChanged((bool)e.NewValue);
        }

        private static void OnIsChildHoveredChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ItemsControlSubSelectionAdorner)d).OnIsChildHoveredChanged((bool)e.NewValue);
        }

        private void UpdateChildSelectedState(bool childSelected)
        {
            if (childSelected)
            {
                VisualStateManager.GoToState(this, "ChildSelected", true);
            }
            else
            {
                VisualStateManager.GoToState(this, "ChildNotSelected", true);
            }
        }

        private void UpdateChildHoveredState(bool childHovered)
        {
            if (childHovered)
            {
                VisualStateManager.GoToState(this, "ChildHovered", true);
            }
            else
            {
                VisualStateManager.GoToState(this, "ChildNotHovered", true);
            }
        }
        #endregion
    }
}
