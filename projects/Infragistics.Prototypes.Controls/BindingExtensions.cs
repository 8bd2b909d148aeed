using System.Windows;

namespace Infragistics.Prototypes.Controls
{
	/// <summary>
	/// Class that implements attached properties used by the model binding engine.
	/// </summary>
	public static class BindingExtensions
	{
		#region Constants

		/// <summary>
		/// Identifies the attachable InteractionHighlightEffectTarget property.
		/// </summary>
		public static readonly DependencyProperty InteractionHighlightEffectTargetProperty = DependencyProperty.RegisterAttached("InteractionHighlightEffectTarget", typeof(string), typeof(BindingExtensions), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the attachable UseDefaultInteractionHighlightEffect property.
		/// </summary>
		public static readonly DependencyProperty UseDefaultInteractionHighlightEffectProperty = DependencyProperty.RegisterAttached("UseDefaultInteractionHighlightEffect", typeof(bool), typeof(BindingExtensions), new PropertyMetadata(true));

		#endregion

		#region Methods

		/// <summary>
		/// Sets the InteractionHighlightEffectTarget property on the given element.
		/// </summary>
		/// <param name="element">Element on which to set the property.</param>
		/// <param name="value">New value of the property.</param>
		public static void SetInteractionHighlightEffectTarget(UIElement element, string value)
		{
			// The element must not be null because SetValue is called on it directly. Storing null
			// leaves a local value equal to the registered default, while ClearValue would remove
			// it.
			element.SetValue(BindingExtensions.InteractionHighlightEffectTargetProperty, value);
		}

		/// <summary>
		/// Gets the InteractionHighlightEffectTarget property from the given element.
		/// </summary>
		/// <param name="element">Element from which to retrieve the property.</param>
		/// <returns>The value of the property.</returns>
		public static string GetInteractionHighlightEffectTarget(UIElement element)
		{
			// Returns null for any element that never set a target, since the property is
			// registered with a null default.
			return (string)element.GetValue(BindingExtensions.InteractionHighlightEffectTargetProperty);
		}

		/// <summary>
		/// Sets the UseDefaultInteractionHighlightEffect property on the given element.
		/// </summary>
		/// <param name="element">Element on which to set the property.</param>
		/// <param name="value">New value of the property.</param>
		public static void SetUseDefaultInteractionHighlightEffect(UIElement element, bool value)
		{
			// The registered default is true, so only elements that explicitly store false opt out
			// of the default highlight effect.
			element.SetValue(BindingExtensions.UseDefaultInteractionHighlightEffectProperty, value);
		}

		/// <summary>
		/// Gets the UseDefaultInteractionHighlightEffect property from the given element.
		/// </summary>
		/// <param name="element">Element from which to retrieve the property.</param>
		/// <returns>The value of the property.</returns>
		public static bool GetUseDefaultInteractionHighlightEffect(UIElement element)
		{
			// The property is registered as bool with a bool default, so GetValue always yields a
			// bool here and the unboxing cannot fail.
			return (bool)element.GetValue(BindingExtensions.UseDefaultInteractionHighlightEffectProperty);
		}

		#endregion
	}
}
