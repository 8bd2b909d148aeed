namespace Infragistics.Prototypes.Extensions
{
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using System.Windows.Data;
	using System.Windows.Markup;

	/// <summary>
	/// Represents a converter that maps resources to existing values.
	/// </summary>
	[ContentProperty("Map")]
	public class MapConverter : IValueConverter
	{
		#region Properties
		
		/// <summary>
		/// Gets or sets the map of values.
		/// </summary>
		/// <value>The map of values.</value>
		public Map Map { get; set; }

		/// <summary>
		/// Gets or sets the default value that is returned if a corresponding value is not found in the map.
		/// </summary>
		/// <value>The default value.</value>
		public object DefaultValue { get; set; }

		/// <summary>
		/// Gets or sets the value that is returned when the input value is null - this value is optional and if not specified the <see cref="MapConverter.DefaultValue"/> is returned for null input values.
		/// </summary>
		/// <value>The value that is returned for null input values.</value>
		public object ValueWhenNull { get; set; }
		
		/// <summary>
		/// Gets or sets a value indicating whether to use the key as the default value if a corresponding value is not found in the map.
		/// </summary>
		/// <value>Whether the key should be used as the default value</value>
		/// <remarks><para>If true, the <see cref="MapConverter.DefaultValue" /> property is ignored and the key is returned instead.</para></remarks>
		public bool UseKeyAsDefaultValue { get; set; }
		
		/// <summary>
		/// Gets or sets a value indicating whether to use the value type as the key when converting the supplied value.
		/// </summary>
		/// <value>Whether the converter should use the value types in the map lookup.`</value>
		/// <remarks><para>This property allows you to map values based on the type of the input value.</para></remarks>
		public bool UseValueTypeAsKey { get; set; }
		#endregion //Properties

		#region IValueConverter Members
		
		/// <summary>
		/// Converts a value from one type to another.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="targetType">The target type.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>The converted type.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null ValueWhenNull counts as unset, so null input goes on to UseKeyAsDefaultValue
			// or DefaultValue.
			if (value == null && ValueWhenNull != null)
				return ValueWhenNull;

			// With UseValueTypeAsKey, the lookup key is the runtime type, so the string "x" looks
			// up typeof(string).
			var convertValue = this.UseValueTypeAsKey ? (value == null ? null : value.GetType()) : value;

			object destinationValue;
			// Dictionary keys cannot be null, hence the guard. Map must be assigned before the
			// first conversion.
			if (convertValue != null && this.Map.TryGetValue(convertValue, out destinationValue))
				return destinationValue;

			// The base-class walk also runs when the bound value is itself a Type without
			// UseValueTypeAsKey. A Button key finds a Control entry when Button has none.
			// Interfaces are never searched.
			Type type = convertValue as Type;
			if (type != null)
			{
				type = type.BaseType;
				while (type != null)
				{
					if (this.Map.TryGetValue(type, out destinationValue))
						return destinationValue;

					type = type.BaseType;
				}
			}
            
            // Returns the original value, not its Type, even when UseValueTypeAsKey is set.
            if ( this.UseKeyAsDefaultValue )
                return value;

			return this.DefaultValue;
		}
				
		/// <summary>
		/// Converts a value from one type to another.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="targetType">The target type.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>The converted value</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new System.NotSupportedException();
		}
		#endregion // IValueConverter Members
	}

}
