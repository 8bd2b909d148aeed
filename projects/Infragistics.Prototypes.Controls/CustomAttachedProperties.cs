using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using Microsoft.Expression.Media.Effects;

namespace Infragistics.Prototypes.Controls
{
	/// <summary>
	/// Custom Attached Properties
	/// </summary>
	public static class CustomAttachedProperties
	{
		#region public Tooltip attached property

		/// <summary>
		///  Tooltip DP
		/// </summary>
		public static readonly DependencyProperty TooltipProperty =
			DependencyProperty.RegisterAttached("Tooltip", typeof(string), typeof(CustomAttachedProperties), new PropertyMetadata(TooltipChanged));

		/// <summary>
		/// IsEnabled DP
		/// </summary>
		public static readonly DependencyProperty IsEnabledProperty =
			DependencyProperty.RegisterAttached( "IsEnabled",typeof( bool ),typeof( CustomAttachedProperties ),new PropertyMetadata( true, IsEnabledChanged ) );

		/// <summary>
		/// Defaults to true. Set it to false on an element to keep its Effect untouched when the
		/// attached IsEnabled changes.
		/// </summary>
		public static readonly DependencyProperty ApplyDisabledEffectProperty = 
			DependencyProperty.RegisterAttached("ApplyDisabledEffect", typeof(bool), typeof(CustomAttachedProperties), new PropertyMetadata(true));

		/// <summary>
		/// Sets the value for the ApplyDisabledEffect attached property.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="value">new setting.</param>
		public static void SetApplyDisabledEffect(DependencyObject element, bool value)
		{
			element.SetValue(ApplyDisabledEffectProperty, value);
		}

		/// <summary>
		/// Gets the value for the ApplyDisabledEffect attached property.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <returns>setting.</returns>
		public static bool GetApplyDisabledEffect(DependencyObject element)
		{
			return (bool)element.GetValue(ApplyDisabledEffectProperty);
		}
    

		#region public static string Tooltip

		/// <summary>
		/// Gets the Tooltip
		/// </summary>
		public static string GetTooltip( DependencyObject obj )
		{
			return (string)obj.GetValue( TooltipProperty );
		}

		/// <summary>
		/// Sets the Tooltip
		/// </summary>
		public static void SetTooltip( DependencyObject obj, string value )
		{
			obj.SetValue( TooltipProperty, value );
		}

		#endregion

		#endregion

		#region public IsEnabled attached property

		/// <summary>
		/// Sets IsEnabled
		/// </summary>
		public static void SetIsEnabled( UIElement element, bool value )
		{
			element.SetValue( IsEnabledProperty, value );
		}

		/// <summary>
		/// Gets IsEnabled
		/// </summary>
		public static bool GetIsEnabled( UIElement element )
		{
			return (bool)element.GetValue( IsEnabledProperty );
		}

		#endregion

		#region private attached properties

		/// <summary>
		/// Handler for when IsEnabled changes
		/// </summary>
		private static void IsEnabledChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			// ApplyDisabledEffect is read only at the moment IsEnabled changes; toggling it later
			// does not add or remove an effect already set. This only changes the look and does
			// not block input. Enabling sets Effect to null, which also drops any other effect on
			// the element. The element must be a UIElement.
			if ( GetApplyDisabledEffect(d) )
			{
				( (UIElement)d ).Effect = (bool)e.NewValue ? null : new ColorToneEffect { DarkColor = Colors.White, LightColor = Colors.White, Desaturation = 0 };
			}
		}

		/// <summary>
		/// Handler for when Tooltip property changes
		/// </summary>
		private static void TooltipChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			string newValue = (string)e.NewValue;

			// A null or empty text removes the tooltip entirely, so no blank tooltip pops up.
			if ( string.IsNullOrEmpty( newValue ) )
			{
				ToolTipService.SetToolTip( d, null );
				return;
			}

			// An existing ToolTip is reused and only its content changes. A tooltip set as
			// anything other than a ToolTip is replaced.
			var toolTip = ToolTipService.GetToolTip( d ) as ToolTip;
			if ( toolTip == null )
			{
				toolTip = new ToolTip();
				ToolTipService.SetToolTip( d, toolTip );
			}

			toolTip.Content = newValue;

		}

		#endregion
	}
}
