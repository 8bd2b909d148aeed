/*
 * Draws and tracks the selection and hover state of one designer item, as a control placed on the
 * adorner canvas. Selection and hover are dependency properties, and their change callbacks first
 * update the z-order. They then move the control to a matching visual state and report the change
 * to the parent `ItemsControlSubSelectionAdorner`, if there is one. State pushed down from outside
 * (parent hovered, parent selected, sibling selected) is kept in private fields. Every state that
 * is on is applied again when the template is applied, so state that was set before the template
 * existed still shows.
 */
using Infragistics.Prototypes.Model.Views;
using System.Windows;
using System.Windows.Controls;
using Control = Infragistics.Prototypes.Model.Views.Control;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Bootstrap
{
    public class ItemSubSelectionAdorner : System.Windows.Controls.Control
    {
        /// <summary>
        /// Identifies the Depth dependency property.
        /// </summary>
        public static readonly DependencyProperty DepthProperty =
            DependencyProperty.Register(
                "Depth",
                typeof(int),
                typeof(ItemSubSelectionAdorner),
                new PropertyMetadata(0)
            );
        /// <summary>
        /// Identifies the IsSelected dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register(
                "IsSelected",
                typeof(bool),
                typeof(ItemSubSelectionAdorner),
                new PropertyMetadata(false, OnSelectedChanged)
            );
        /// <summary>
        /// Identifies the IsHovered dependency property.
        /// </summary>
        public static readonly DependencyProperty IsHoveredProperty =
            DependencyProperty.Register(
                "IsHovered",
                typeof(bool),
                typeof(ItemSubSelectionAdorner),
                new PropertyMetadata(false, OnHoveredChanged)
            );

        /// <summary>
        /// Identifies the ContourVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty ContourVisibilityProperty =
            DependencyProperty.Register(
                "ContourVisibility",
                typeof(Visibility),
                typeof(ItemSubSelectionAdorner),
                new PropertyMetadata(Visibility.Collapsed)
            );

        /// <summary>
        /// The model item whose `Control` this adorner stands for; the owning adorner uses that
        /// `Control` as its dictionary key.
        /// </summary>
        private readonly IItem _item;
        private readonly ItemsControlSubSelectionAdorner _parent;
        /// <summary>
        /// These three flags hold the last state pushed in by the owner, so that `OnApplyTemplate`
        /// can apply it again to a freshly built template.
        /// </summary>
        private bool _siblingSelected;
        private bool _parentSelected;
        private bool _parentHovered;

        public ItemSubSelectionAdorner(IItem item, ItemsControlSubSelectionAdorner parent)
        {
            DefaultStyleKey = typeof(ItemSubSelectionAdorner);
            _item = item;
            _parent = parent;
            // Nesting depth: a top-level adorner (no parent) is 0 and a child of a depth-1
            // container is 2. `UpdateZIndex` uses it to order overlapping adorners.
            Depth = _parent != null ? _parent.Depth + 1 : 0;
            // Depth must be set before this call, because the z-index is derived from it.
            UpdateZIndex();
        }

        public virtual Control Control
        {
            get { return _item.Control; }
        }

        public ItemsControlSubSelectionAdorner ItemParent
        {
            get
            {
                return _parent;
            }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public bool IsHovered
        {
            get { return (bool)GetValue(IsHoveredProperty); }
            set { SetValue(IsHoveredProperty, value); }
        }

        public int Depth
        {
            get { return (int)GetValue(DepthProperty); }
            set { SetValue(DepthProperty, value); }
        }

        public bool IsParentSelected
        {
            get
            {
                return _parentSelected;
            }
        }

        public Visibility ContourVisibility
        {
            get { return (Visibility)GetValue(ContourVisibilityProperty); }
            set { SetValue(ContourVisibilityProperty, value); }
        }

        /// <summary>
        /// Visual state changes requested before the template existed had no states to move to, so
        /// each flag that is on is applied again here. Flags that are off are left at the
        /// template's default states.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (_parentHovered)
            {
                UpdateParentHoveredState(_parentHovered);
            }

            if (_parentSelected)
            {
                UpdateParentSelectedState(_parentSelected);
            }

            if (_siblingSelected)
            {
                UpdateSiblingSelected(_siblingSelected);
            }

            var selected = IsSelected;
            if (selected)
            {
                UpdateSelectedState(selected);
            }

            var hovered = IsHovered;
            if (hovered)
            {
                UpdateHoveredState(hovered);
            }
        }

        /// <summary>
        /// The base adorner ignores padding. The owner passes the element's padding and the zoom
        /// factor (zoom 150 gives 1.5), so a subclass can override this to inset its drawing.
        /// </summary>
        internal virtual void SetPadding(Thickness padding, double multiplier)
        {
        }

        /// <summary>
        /// The owner calls this when the enclosing item's hover changes. The value is stored so it
        /// survives a later template change.
        /// </summary>
        internal void OnParentHoveredChanged(bool hovered)
        {
            _parentHovered = hovered;
            UpdateParentHoveredState(hovered);
        }

        /// <summary>
        /// The owning adorner calls this for top-level items when the adorned control's selection
        /// changes, and during configuration when the stored flag is out of date.
        /// `IsParentSelected` reads this stored value.
        /// </summary>
        internal void OnParentSelectedChanged(bool selected)
        {
            _parentSelected = selected;
            UpdateParentSelectedState(selected);
        }

        /// <summary>
        /// Shows that another item under the same parent is selected, using the `SiblingSelected`
        /// and `SiblingNotSelected` states.
        /// </summary>
        internal void OnParentChildSelectedChanged(bool selected)
        {
            _siblingSelected = selected;
            UpdateSiblingSelected(selected);
        }

        /// <summary>
        /// The z-index is recomputed first so the new selection takes effect at once. The parent is
        /// then told, so it can react to a child being selected or unselected.
        /// </summary>
        protected virtual void OnSelectedChanged(bool selected)
        {
            UpdateZIndex();
            UpdateSelectedState(selected);
            if (_parent != null)
            {
                if (selected)
                {
                    _parent.OnChildSelected(this);
                }
                else
                {
                    _parent.OnChildUnSelected(this);
                }
            }
        }

        /// <summary>
        /// Same sequence as selection: z-order, then visual state, then notify the parent about the
        /// hover change.
        /// </summary>
        protected virtual void OnHoveredChanged(bool hovered)
        {
            UpdateZIndex();
            UpdateHoveredState(hovered);
            if (_parent != null)
            {
                if (hovered)
                {
                    _parent.OnChildHovered(this);
                }
                else
                {
                    _parent.OnChildUnHovered(this);
                }
            }
        }

        /// <summary>
        /// Deeper items get a lower base index. Selection adds 20 and hover adds 30 only when the
        /// item is not selected. At depth 2 this gives 18 when selected, 28 when only hovered and
        /// -2 otherwise. `Depth` changes alone don't rerun this.
        /// </summary>
        protected virtual void UpdateZIndex()
        {
            int index = -Depth;
            if (IsSelected)
            {
                index += 20;
            }
            else if (IsHovered)
            {
                index += 30;
            }
            Canvas.SetZIndex(this, index);
        }

        /// <summary>
        /// Dependency property callbacks are static, so they forward the new value to the
        /// instance's virtual handler.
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
        /// Each Update method switches between a pair of named visual states. The style's template
        /// must define these state names for them to have a visible effect.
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
