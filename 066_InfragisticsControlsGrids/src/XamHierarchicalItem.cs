/*
 * Displays one OLAP hierarchical item and moves its template into the visual state in the
 * ItemTypeStates group that is named for the item's type. The state is chosen again whenever the
 * HierarchicalItem dependency property changes and whenever a template is applied. This way a
 * state chosen before the template existed is set once the template's elements are present.
 */
namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Declares the twelve states a template may define in ItemTypeStates, one for each item type
    /// SwitchState handles; DesignTimeVisible(false) hides the control from visual designers.
    /// </summary>
    [System.Windows.TemplateVisualState(GroupName = "ItemTypeStates", Name = "Group")]
    [System.Windows.TemplateVisualState(GroupName = "ItemTypeStates", Name = "Level1")]
    [System.Windows.TemplateVisualState(GroupName = "ItemTypeStates", Name = "Measure")]
    [System.Windows.TemplateVisualState(GroupName = "ItemTypeStates", Name = "Dimension")]
    [System.Windows.TemplateVisualState(GroupName = "ItemTypeStates", Name = "UserDefinedHierarchy")]
    [System.Windows.TemplateVisualState(GroupName = "ItemTypeStates", Name = "SystemEnabledHierarchy")]
    [System.Windows.TemplateVisualState(GroupName = "ItemTypeStates", Name = "ParentChildHierarchy")]
    [System.Windows.TemplateVisualState(GroupName = "ItemTypeStates", Name = "Level4")]
    [System.Windows.TemplateVisualState(GroupName = "ItemTypeStates", Name = "Level2")]
    [System.Windows.TemplateVisualState(GroupName = "ItemTypeStates", Name = "Level3")]
    [System.ComponentModel.DesignTimeVisible(false)]
    [System.Windows.TemplateVisualState(GroupName = "ItemTypeStates", Name = "Cube")]
    [System.Windows.TemplateVisualState(GroupName = "ItemTypeStates", Name = "Level5")]
    public class XamHierarchicalItem : System.Windows.Controls.Control
    {
        public XamHierarchicalItem()
        {
            // Ties the default style lookup to this type, so the theme's style for
            // XamHierarchicalItem supplies the template.
            base.DefaultStyleKey = typeof(XamHierarchicalItem);
        }

        /// <summary>
        /// Wrapper over HierarchicalItemProperty; going through GetValue and SetValue lets bindings
        /// and the change callback see every new value.
        /// </summary>
        public Infragistics.Olap.HierarchicalItem HierarchicalItem
        {
            get
            {
                return (Infragistics.Olap.HierarchicalItem)this.GetValue(XamHierarchicalItem.HierarchicalItemProperty);
            }
            
            set
            {
                this.SetValue(XamHierarchicalItem.HierarchicalItemProperty, value);
            }
        }

        /// <summary>
        /// Change callback: the cast is checked before use, and the visual state is chosen again
        /// for the new item.
        /// </summary>
        private static void HierarchicalItemChanged(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            XamHierarchicalItem item = obj as XamHierarchicalItem;
            if (item != null)
            {
                item.SwitchState();
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Visual state changes act on template elements, so the state is applied again after
            // each template load.
            this.SwitchState();
        }

        private void SwitchState()
        {
            // Casting to object compares the reference itself, bypassing any == overload; with no
            // item, the current state is left as it is.
            if ((object)this.HierarchicalItem == null)
            {
                return;
            }
            switch (this.HierarchicalItem.ItemType)
            {
                
                // Item types without a matching state leave the current visual state unchanged.
                default:
                    return;
                
                case Infragistics.Olap.ItemTypes.Cube:
                    System.Windows.VisualStateManager.GoToState(this, "Cube", true);
                    return;
                
                case Infragistics.Olap.ItemTypes.Measure:
                    System.Windows.VisualStateManager.GoToState(this, "Measure", true);
                    return;
                
                case Infragistics.Olap.ItemTypes.Dimension:
                    System.Windows.VisualStateManager.GoToState(this, "Dimension", true);
                    return;
                
                case Infragistics.Olap.ItemTypes.Group:
                    System.Windows.VisualStateManager.GoToState(this, "Group", true);
                    return;
                
                // Hierarchy types map to state names ending in Hierarchy, and each GoToState call
                // passes true to use transitions.
                case Infragistics.Olap.ItemTypes.UserDefined:
                    System.Windows.VisualStateManager.GoToState(this, "UserDefinedHierarchy", true);
                    return;
                
                case Infragistics.Olap.ItemTypes.SystemEnabled:
                    System.Windows.VisualStateManager.GoToState(this, "SystemEnabledHierarchy", true);
                    return;
                
                case Infragistics.Olap.ItemTypes.ParentChild:
                    System.Windows.VisualStateManager.GoToState(this, "ParentChildHierarchy", true);
                    return;
                
                case Infragistics.Olap.ItemTypes.Level1:
                    System.Windows.VisualStateManager.GoToState(this, "Level1", true);
                    return;
                
                case Infragistics.Olap.ItemTypes.Level2:
                    System.Windows.VisualStateManager.GoToState(this, "Level2", true);
                    return;
                
                case Infragistics.Olap.ItemTypes.Level3:
                    System.Windows.VisualStateManager.GoToState(this, "Level3", true);
                    return;
                
                case Infragistics.Olap.ItemTypes.Level4:
                    System.Windows.VisualStateManager.GoToState(this, "Level4", true);
                    return;
                
                case Infragistics.Olap.ItemTypes.Level5:
                    System.Windows.VisualStateManager.GoToState(this, "Level5", true);
                    return;
            }
        }

        /// <summary>
        /// Registered with no default value, so the property starts as null, and with
        /// HierarchicalItemChanged as its change callback.
        /// </summary>
        public static readonly System.Windows.DependencyProperty HierarchicalItemProperty = System.Windows.DependencyProperty.Register("HierarchicalItem", typeof(Infragistics.Olap.HierarchicalItem), typeof(XamHierarchicalItem), new System.Windows.PropertyMetadata(new System.Windows.PropertyChangedCallback(Infragistics.Controls.Grids.XamHierarchicalItem.HierarchicalItemChanged)));
    }
}
