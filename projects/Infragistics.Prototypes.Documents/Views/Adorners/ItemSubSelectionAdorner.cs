/*
 * Represents one item of a sub-selection overlay as a WPF control that belongs to a tree of such
 * controls. Its selection and hover are dependency properties. Their change callbacks re-rank the
 * z-index, move the control to a visual state and report the change to the parent
 * ItemsControlSubSelectionAdorner. States that come from the parent (parent selected, parent
 * hovered, sibling selected) arrive through the internal methods and are cached in fields.
 * OnApplyTemplate replays every true state once a template exists. Depth is fixed at construction
 * and lowers the z-index of deeper items.
 */
namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Prototypes.Model.Views;

    /// <summary>
    /// Adorner that represents a sub selection item.
    /// </summary>
    public class ItemSubSelectionAdorner : System.Windows.Controls.Control
    {
        #region Static Fields

        /// <summary>
        /// Depth property that can be passed on to item.
        /// </summary>
        public static readonly DependencyProperty DepthProperty = DependencyProperty.Register(
            "Depth",
            typeof(int),
            typeof(ItemSubSelectionAdorner),
            new PropertyMetadata(0));

        /// <summary>
        /// IsSelected property that can be passed on to item.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
            "IsSelected",
            typeof(bool),
            typeof(ItemSubSelectionAdorner),
            new PropertyMetadata(false, OnSelectedChanged));

        /// <summary>
        /// IsHover property that can be passed on to item.
        /// </summary>
        public static readonly DependencyProperty IsHoveredProperty = DependencyProperty.Register(
            "IsHovered",
            typeof(bool),
            typeof(ItemSubSelectionAdorner),
            new PropertyMetadata(false, OnHoveredChanged));

        #endregion

        #region Fields

        /// <summary>
        /// Model item whose Control is read through on every access to the Control property.
        /// </summary>
        private readonly IItem _item;
        private readonly ItemsControlSubSelectionAdorner _parent;
        /// <summary>
        /// These three flags cache what the parent last pushed in, so OnApplyTemplate can replay
        /// them once the template exists.
        /// </summary>
        private bool _siblingSelected;
        private bool _parentSelected;
        private bool _parentHovered;

        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemSubSelectionAdorner"/> class.
        /// </summary>
        /// <param name="item">Item to include in the sub selection.</param>
        /// <param name="parent">Parent sub selection.</param>
        public ItemSubSelectionAdorner(IItem item, ItemsControlSubSelectionAdorner parent)
        {
            // Picks the theme style keyed by this type; the derived class overwrites this key
            // after this constructor runs.
            this.DefaultStyleKey = typeof (ItemSubSelectionAdorner);
            _item = item;
            _parent = parent;
            // A root (no parent) gets 0, its child 1, a grandchild 2, since each level reads the
            // parent's already fixed Depth.
            this.Depth = _parent != null ? _parent.Depth + 1 : 0;
            // Sets the initial z-index from depth alone, because nothing is selected or hovered
            // yet; for example, depth 2 gives -2.
            this.UpdateZIndex();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Depth of the item starting from zero.
        /// </summary>
        public int Depth
        {
            get { return (int)this.GetValue(DepthProperty); }
            set { this.SetValue(DepthProperty, value); }
        }

        /// <summary>
        /// Backing control.
        /// </summary>
        public virtual Infragistics.Prototypes.Model.Views.Control Control
        {
            get { return _item.Control; }
        }

        /// <summary>
        /// Parent sub selection item.
        /// </summary>
        public ItemsControlSubSelectionAdorner ItemParent
        {
            get { return _parent; }
        }

        /// <summary>
        /// Indicates whether or not the parent is selected.
        /// </summary>
        public bool IsParentSelected
        {
            // Only reflects the cached flag set by OnParentSelectedChanged, not a live query of
            // the parent.
            get { return _parentSelected; }
        }

        /// <summary>
        /// Indicates whether or not the item is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)this.GetValue(IsSelectedProperty); }
            set { this.SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Indicates whether or not the item is hovered.
        /// </summary>
        public bool IsHovered
        {
            get { return (bool)this.GetValue(IsHoveredProperty); }
            set { this.SetValue(IsHoveredProperty, value); }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Called when the object is applying template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Replays parent, sibling and then own states, but only those that are true; false
            // flags do not move the control to any Not state here.
            base.OnApplyTemplate();
            if (_parentHovered)
            {
                this.UpdateParentHoveredState(_parentHovered);
            }

            if (_parentSelected)
            {
                this.UpdateParentSelectedState(_parentSelected);
            }

            if (_siblingSelected)
            {
                this.UpdateSiblingSelected(_siblingSelected);
            }

            var selected = this.IsSelected;
            if (selected)
            {
                this.UpdateSelectedState(selected);
            }

            var hovered = this.IsHovered;
            if (hovered)
            {
                this.UpdateHoveredState(hovered);
            }
        }

        #endregion

        /// <summary>
        /// Called by the parent adorner when its own hover changes; the flag is kept for
        /// OnApplyTemplate.
        /// </summary>
        internal void OnParentHoveredChanged(bool hovered)
        {
            _parentHovered = hovered;
            this.UpdateParentHoveredState(hovered);
        }

        /// <summary>
        /// Called by the parent adorner, or for a root item by the outer ItemsSubSelectionAdorner
        /// with the adorned control's selection.
        /// </summary>
        internal void OnParentSelectedChanged(bool selected)
        {
            _parentSelected = selected;
            this.UpdateParentSelectedState(selected);
        }

        /// <summary>
        /// Receives the parent's IsChildSelected, so the selected child itself is told
        /// SiblingSelected as well.
        /// </summary>
        internal void OnParentChildSelectedChanged(bool selected)
        {
            _siblingSelected = selected;
            this.UpdateSiblingSelected(selected);
        }

        /// <summary>
        /// Runs only when IsSelected actually changes, because it is reached from the dependency
        /// property callback; the z-index update reads the already stored new value.
        /// </summary>
        protected virtual void OnSelectedChanged(bool selected)
        {
            this.UpdateZIndex();
            this.UpdateSelectedState(selected);
            // Informs the parent so it can keep its set of selected children and its
            // IsChildSelected flag.
            if (_parent != null)
            {
                if (selected)
                {
                    this._parent.OnChildSelected(this);
                }
                else
                {
                    this._parent.OnChildUnSelected(this);
                }
            }
        }

        /// <summary>
        /// Same order as selection: z-index, visual state, then the parent, which remembers only
        /// the most recently hovered child.
        /// </summary>
        protected virtual void OnHoveredChanged(bool hovered)
        {
            this.UpdateZIndex();
            this.UpdateHoveredState(hovered);
            if (_parent != null)
            {
                if (hovered)
                {
                    this._parent.OnChildHovered(this);
                }
                else
                {
                    this._parent.OnChildUnHovered(this);
                }
            }
        }

        /// <summary>
        /// Deeper items get lower values, so they sit behind shallower ones. Selection wins over
        /// hover: a selected, hovered item at depth 1 gets -1 + 20 = 19, while a hovered-only item
        /// at depth 1 gets 29, and an idle item at depth 3 gets -3.
        /// </summary>
        protected virtual void UpdateZIndex()
        {
            var index = -this.Depth;
            if (this.IsSelected)
            {
                index += 20;
            }
            else if (this.IsHovered)
            {
                index += 30;
            }

            Canvas.SetZIndex(this, index);
        }

        /// <summary>
        /// The cast holds because the property is registered with this owner type, so d is always
        /// an ItemSubSelectionAdorner or a subclass.
        /// </summary>
        private static void OnSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ItemSubSelectionAdorner)d).OnSelectedChanged((bool)e.NewValue);
        }

        private static void OnHoveredChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ItemSubSelectionAdorner)d).OnHoveredChanged((bool)e.NewValue);
        }

        /// <summary>
        /// State names must match the template's visual states; useTransitions is true so the
        /// template's transitions play.
        /// </summary>
        private void UpdateParentHoveredState(bool hovered)
        {
            if (hovered)
            {
                VisualStateManager.GoToState(this, "ParentHovered", true);
            }
            else
            {
                VisualStateManager.GoToState(this, "ParentNotHovered", true);
            }
        }

        private void UpdateParentSelectedState(bool selected)
        {
            if (selected)
            {
                VisualStateManager.GoToState(this, "ParentSelected", true);
            }
            else
            {
                VisualStateManager.GoToState(this, "ParentNotSelected", true);
            }
        }

        /// <summary>
        /// Driven by the parent's IsChildSelected rather than by other children directly.
        /// </summary>
        private void UpdateSiblingSelected(bool selected)
        {
            if (selected)
            {
                VisualStateManager.GoToState(this, "SiblingSelected", true);
            }
            else
            {
                VisualStateManager.GoToState(this, "SiblingNotSelected", true);
            }
        }

        private void UpdateHoveredState(bool hovered)
        {
            if (hovered)
            {
                VisualStateManager.GoToState(this, "Hovered", true);
            }
            else
            {
                VisualStateManager.GoToState(this, "NotHovered", true);
            }
        }

        private void UpdateSelectedState(bool selected)
        {
            if (selected)
            {
                VisualStateManager.GoToState(this, "Selected", true);
            }
            else
            {
                VisualStateManager.GoToState(this, "NotSelected", true);
            }
        }
    }
}
