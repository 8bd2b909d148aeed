using System;
using System.Windows;
using System.Windows.Data;

namespace Infragistics.Prototypes.Extensions
{
	/// <summary>
	/// A utility class providing methods for updating Binding
	/// sources.
	/// </summary>
	public static class BindingUtils
	{
		/// <summary>
		/// This method finds the relative source specified in the binding
		/// and inspects the visual tree for the target DependencyObject to
		/// find that source.  The specified Binding is then replaced with a new
		/// binding that has its inner Source set to the appropriate object.
		/// </summary>
		/// <param name="target">The target DependencyObject that
		/// holds the Binding being updated.  This method will search
		/// the visual tree starting at this object for the appropriate source.
		/// If the target object is an Expression, the binding is returned unchanged.</param>
		/// <param name="binding">The Binding to be updated.  The Source property
		/// of this Binding must not be set;  it is created during the update process
		/// and assigned the appropriate Source.</param>
		/// <returns>A copy of the binding with a new Source property set, or
		/// null if the search was unsuccessful.</returns>
		public static Binding UpdateBindingSource( DependencyObject target, Binding binding )
		{
			// If this a target for a named expression, don't attempt to do anything.
			if ( target is Expression )
				return binding;

			if ( binding == null )
				return null;

			object source = null;

			RelativeSource relativeSource = binding.RelativeSource;

			if ( relativeSource != null )
			{
				// Modes other than Self and FindAncestor leave source null, so the original
				// binding is returned unchanged.
				switch ( relativeSource.Mode )
				{
					// The target element is the source
					case RelativeSourceMode.Self:
						source = target;
						break;

					// Search up the visual tree for element with specified type
					case RelativeSourceMode.FindAncestor:
						source = target.FindVisualAncestorByType( relativeSource.AncestorType );
						break;
				}
			}
			else
			{
				string elementName = binding.ElementName;
				if ( !string.IsNullOrEmpty( elementName ) )
				{
					// Get the root
					FrameworkElement root = target as FrameworkElement;
					// A target that is not a FrameworkElement uses its nearest FrameworkElement
					// ancestor as the root for the name lookup.
					if ( root == null )
						root = target.FindVisualAncestorByType<FrameworkElement>();

					if ( root != null )
						source = root.FindName( elementName );
				}
			}

			// Create a new Binding since a binding cannot have its Source set
			// if a RelativeSource is already set.
			if ( source != null )
			{
				// A new Binding is built because Source cannot be set next to RelativeSource or
				// ElementName. Only the path, converter settings and StringFormat carry over, and
				// Mode is always OneWay whatever the original used.
				return new Binding( binding.Path != null ? binding.Path.Path : string.Empty )
				{
					Converter = binding.Converter,
					ConverterCulture = binding.ConverterCulture,
					ConverterParameter = binding.ConverterParameter,
					StringFormat = binding.StringFormat,
					Source = source,
					Mode = BindingMode.OneWay
				};
			}

			// If a source was not found, just return the original binding
			return binding;
		}
	} // BindingUtils
} // Infragistics.Prototypes.Extensions
