/*
 * Base control for toolbox items: it declares the drop-feedback and focus visual states, exposes a
 * style for the control dropped on the surface, and leaves creation of the drag control to
 * subclasses.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Documents.ToolBars
{
    [TemplateVisualState(GroupName = "DropFeedback", Name = "DropEnabled")]
    [TemplateVisualState(GroupName = "DropFeedback", Name = "DropDisabled")]
    [TemplateVisualState(GroupName = "FocusedGroup", Name = "Focused")]
    [TemplateVisualState(GroupName = "FocusedGroup", Name = "Unfocused")]
    public abstract class ToolboxItemControl : ContentControl
    {
        /// <summary>
        /// Identifies the ToolboxItemSurfaceDropControlStyle property.
        /// </summary>
        public static readonly DependencyProperty ToolboxItemSurfaceDropControlStyleProperty = DependencyProperty.Register("ToolboxItemSurfaceDropControlStyle", typeof(Style), typeof(ToolboxItemControl), null);
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolboxItemControl" /> class.
        /// </summary>
        protected ToolboxItemControl()
        {
            // Every subclass shares the default style keyed on this base type instead of needing
            // its own.
            this.DefaultStyleKey = typeof(ToolboxItemControl);
        }


        #region Public Properties

        /// <summary>
        /// Dependency-property wrapper, so the style can be set from XAML or bound.
        /// </summary>
        public Style ToolboxItemSurfaceDropControlStyle
        {
            get { return (Style)GetValue(ToolboxItemSurfaceDropControlStyleProperty); }
            set { SetValue(ToolboxItemSurfaceDropControlStyleProperty, value); }
        }


        #endregion

        #region  Framework Overrides

        /// <summary>
        /// Each subclass builds the drag control for its item from the given designer services.
        /// </summary>
        public abstract IDragControl GetDragControl(DesignerServices services);



        #endregion
    }
}
