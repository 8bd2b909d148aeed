using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace Infragistics.Controls.Primitives
{
	/// <summary>
	/// Specifies a chain of <see cref="IValueConverter"/> to use to convert <see cref="System.Windows.Data.Binding"/> values.
	/// </summary>
	[ContentProperty("Converters")]
	public class ValueConverterGroup : ValueConverterBase
	{
		/// <summary>
		/// The list is created once and exposed directly so XAML content can add converters to it;
		/// it is never null.
		/// </summary>
		private System.Collections.Generic.List<IValueConverter> _converters;

		/// <summary>
		/// Initializes a new instance of the <see cref="ValueConverterGroup"/> class.
		/// </summary>
		public ValueConverterGroup()
		{
			_converters = new System.Collections.Generic.List<IValueConverter>();
		}

		/// <summary>
		/// Returns a <see cref="System.Collections.Generic.List&lt;TEntity&gt;"/> containing a list of converters.
		/// </summary>
		public System.Collections.Generic.List<IValueConverter> Converters { get { return _converters; } }

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The data type of the value.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// With an empty Converters list the result is UnsetValue, and the binding treats it as
			// no value.
			object result = System.Windows.DependencyProperty.UnsetValue;

			// Converters are tried in list order and the first result that is not UnsetValue wins;
			// null counts as a real result and stops the chain. When every converter returns
			// UnsetValue, UnsetValue is passed back.
			foreach (var converter in _converters)
			{
				result = converter.Convert(value, targetType, parameter, culture);

				if (result != System.Windows.DependencyProperty.UnsetValue)
					break;
			}

			return result;
		}

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
		public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			object result = System.Windows.DependencyProperty.UnsetValue;

			// ConvertBack walks the same order as Convert rather than reversing it, so this is a
			// fallback chain, not a pipeline.
			foreach (var converter in _converters)
			{
				result = converter.ConvertBack(value, targetType, parameter, culture);

				if (result != System.Windows.DependencyProperty.UnsetValue)
					break;
			}

			return result;
		}
	}
}
