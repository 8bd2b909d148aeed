/*
 * Wraps DependencyProperty.Register so callers can pass a default value and a callback instead of
 * building metadata themselves. The read-only variant registers an ordinary property whose change
 * callback is the wrapper's OnPropertyChanged. It then returns a DependencyPropertyKey built from
 * that property, the wrapper and the default value.
 */
using System;
using System.Windows;

namespace Infragistics
{
	/// <summary>
	/// Registers dependency properties; read-only ones go through a <see cref="DependencyPropertyKey"/>
	/// whose wrapper rejects any change not made with the key.
	/// </summary>
	internal static class DependencyPropertyUtilities
	{
		internal static PropertyMetadata CreateMetadata(object defaultValue, PropertyChangedCallback callback = null)
		{
			return new PropertyMetadata(defaultValue, callback);
		}

		internal static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata metadata)
		{
			return DependencyProperty.Register(name, propertyType, ownerType, metadata);
		}

		/// <summary>
		/// Builds its metadata through CreateMetadata. A null callback gives metadata with no
		/// change callback.
		/// </summary>
		internal static DependencyProperty Register(string name, Type propertyType, Type ownerType, object defaultValue, PropertyChangedCallback callback)
		{
			return DependencyProperty.Register(name, propertyType, ownerType, CreateMetadata(defaultValue, callback));
		}

		internal static DependencyPropertyKey RegisterReadOnly(string name, Type propertyType, Type ownerType, object defaultValue, PropertyChangedCallback callback)
		{
			PropertyChangeCallbackWrapper wrapper = new PropertyChangeCallbackWrapper(callback);
			DependencyProperty property = DependencyProperty.Register(name, propertyType, ownerType,
				new PropertyMetadata(defaultValue, wrapper.OnPropertyChanged));

			return new DependencyPropertyKey(property, wrapper, defaultValue);
		}
	}
}
