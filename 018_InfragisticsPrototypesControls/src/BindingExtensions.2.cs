using System.Windows;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Provides static helper methods related to data binding.
    /// </summary>
    public static class BindingExtensions
    {

        /// <summary>
        /// Identifies the InteractionHighlightEffectTarget attached DependencyProperty. 
        /// </summary>
        public static readonly DependencyProperty InteractionHighlightEffectTargetProperty = DependencyProperty.RegisterAttached("InteractionHighlightEffectTarget", typeof(string), typeof(BindingExtensions), new PropertyMetadata(null));

        /// <summary>
        /// Sets the value of the InteractionHighlightEffectTarget dependency property.
        /// </summary>
        /// <param name="element">The element to which the InteractionHighlightEffectTarget dependency property will be set .</param>
        /// <param name="value">The value to set to InteractionHighlightEffectTarget</param>
        public static void SetInteractionHighlightEffectTarget(UIElement element, string value)
        {
            // The element must not be null. A null value is allowed and matches the registered
            // default.
            element.SetValue(InteractionHighlightEffectTargetProperty, value);
        }

        /// <summary>
        /// Gets the value of the InteractionHighlightEffectTarget dependency property.
        /// </summary>
        /// <param name="element">The element from which the InteractionHighlightEffectTarget dependency property value will be retrived.</param>
        /// <returns>The InteractionHighlightEffectTarget dependency property value.</returns>
        public static string GetInteractionHighlightEffectTarget(UIElement element)
        {
            // Returns null when the property was never set. The cast cannot fail because the
            // property is registered as string.
            return (string)element.GetValue(InteractionHighlightEffectTargetProperty);
        }

        /// <summary>
        /// Identifies the UseDefaultInteractionHighlightEffect attached DependencyProperty. 
        /// </summary>
        public static readonly DependencyProperty UseDefaultInteractionHighlightEffectProperty = DependencyProperty.RegisterAttached("UseDefaultInteractionHighlightEffect", typeof(bool), typeof(BindingExtensions), new PropertyMetadata(true));

        /// <summary>
        /// Sets the value of the UseDefaultInteractionHighlightEffect dependency property.
        /// </summary>
        /// <param name="element">The element to which the UseDefaultInteractionHighlightEffect dependency property will be set .</param>
        /// <param name="value">The value to set to UseDefaultInteractionHighlightEffect</param>
        public static void SetUseDefaultInteractionHighlightEffect(UIElement element, bool value)
        {
            // Set false to opt an element out of the default highlight effect. The registered
            // default is true.
            element.SetValue(UseDefaultInteractionHighlightEffectProperty, value);
        }

        /// <summary>
        /// Gets the value of the UseDefaultInteractionHighlightEffect dependency property.
        /// </summary>
        /// <param name="element">The element from which the UseDefaultInteractionHighlightEffect dependency property value will be retrived.</param>
        /// <returns>The UseDefaultInteractionHighlightEffect dependency property value.</returns>
        public static bool GetUseDefaultInteractionHighlightEffect(UIElement element)
        {
            // Returns true for elements that never set the property, so the default effect applies
            // unless an element explicitly opts out.
            return (bool)element.GetValue(UseDefaultInteractionHighlightEffectProperty);
        }
    }
}
