using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
	/// <summary>
	/// Left and right come from the corners on the chosen side of a CornerRadius, and top and
	/// bottom from the fixed margins. CornerRadius(4,6,8,10) with TopMargin 2 and BottomMargin 3
	/// gives Thickness(4,2,6,3), or Thickness(10,2,8,3) with UseBottomValues set.
	/// </summary>
	public class CornerRadiusToHorizontalMarginConverter : IValueConverter
	{

		#region Properties

		#region UseBottomValues

		/// <summary>
		/// Gets or sets a value indicating whether the source's <see cref="CornerRadius"/> BottomLeft and BottomRight values should be used.
		/// </summary>
		/// <value>
		/// The value to indicate if the Bottom or Top values should be used from the source's <see cref="CornerRadius"/>.
		/// </value>
		public bool UseBottomValues
		{
			get;
			set;
		}

		#endregion // UseBottomValues

		#region TopMargin

		/// <summary>
		/// Gets or sets the margin to use as Top when creating the result <see cref="Thickness"/>.
		/// </summary>
		/// <value>
		/// The value to use as Top when creating the result <see cref="Thickness"/>.
		/// </value>
		public int TopMargin
		{
			get;
			set;
		}

		#endregion // TopMargin

		#region BottomMargin

		/// <summary>
		/// Gets or sets the margin to use as Bottom when creating the result <see cref="Thickness"/>.
		/// </summary>
		/// <value>
		/// The value to use as Bottom when creating the result <see cref="Thickness"/>.
		/// </value>
		public int BottomMargin
		{
			get;
			set;
		}

		#endregion // BottomMargin

		#endregion Properties

		#region IValueConverter Members

		/// <summary>
		/// Modifies the source data before passing it to the target for display in the UI.
		/// </summary>
		/// <param name="value">The source data being passed to the target.</param>
		/// <param name="targetType">The <see cref="T:System.Type"/> of data expected by the target dependency property.</param>
		/// <param name="parameter">An optional parameter to be used in the converter logic.</param>
		/// <param name="culture">The culture of the converter.</param>
		/// <returns>
		/// The value to be passed to the target dependency property.
		/// </returns>
		public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
		{
			// An unboxing cast, so a null or non-CornerRadius value throws.
			CornerRadius cornerRadius = (CornerRadius)value;

			if (this.UseBottomValues)
				return new Thickness(cornerRadius.BottomLeft, this.TopMargin, cornerRadius.BottomRight, this.BottomMargin);
			else
				return new Thickness(cornerRadius.TopLeft, this.TopMargin, cornerRadius.TopRight, this.BottomMargin);
		}

		/// <summary>
		/// Modifies the target data before passing it to the source object. This method is called only in <see cref="F:System.Windows.Data.BindingMode.TwoWay"/> bindings.
		/// </summary>
		/// <param name="value">The target data being passed to the source.</param>
		/// <param name="targetType">The <see cref="T:System.Type"/> of data expected by the source object.</param>
		/// <param name="parameter">An optional parameter to be used in the converter logic.</param>
		/// <param name="culture">The culture of the converter.</param>
		/// <returns>
		/// The value to be passed to the source object.
		/// </returns>
		public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
		{
			// One-way only: converting back is never supported.
			throw new System.NotSupportedException();
		}

		#endregion

	}
}
