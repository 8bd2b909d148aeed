/*
 * Provides a Tooltip attached property that turns a plain string into a ToolTip on any element.
 * Setting the string runs a change callback that creates or reuses the element's ToolTip and sets
 * its content, while a null or empty string removes the element's tooltip altogether.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// A set of custom attached properties
    /// </summary>
    public static class CustomAttachedProperties
    {
        public static readonly DependencyProperty TooltipProperty = DependencyProperty.RegisterAttached("Tooltip", typeof(string), typeof(CustomAttachedProperties), new PropertyMetadata(new PropertyChangedCallback(TooltipChanged)));

        /// <summary>
        /// Gets the tooltip.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public static string GetTooltip(DependencyObject obj)
        {
            return (string)obj.GetValue(TooltipProperty);
        }

        /// <summary>
        /// Sets the tooltip.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="value">The value.</param>
        public static void SetTooltip(DependencyObject obj, string value)
        {
            obj.SetValue(TooltipProperty, value);
        }

        private static void TooltipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            string newValue  = e.NewValue as string;

            // Null or empty clears whatever tooltip the element has, including one not created by
            // this callback, instead of leaving an empty ToolTip.
            if(string.IsNullOrEmpty(newValue))
            {
                ToolTipService.SetToolTip(d, null);
                return;
            }

            // An existing ToolTip is reused so repeated changes only swap its content; a tooltip
            // that is not a ToolTip object gives null here and is replaced.
            ToolTip toolTip = ToolTipService.GetToolTip(d) as ToolTip;

            if(toolTip == null)
            {
                toolTip = new ToolTip();
                ToolTipService.SetToolTip(d, toolTip);
            }
            toolTip.Content = newValue;
        }
    }
}
