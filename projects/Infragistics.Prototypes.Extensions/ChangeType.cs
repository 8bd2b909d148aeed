using System;
using System.Globalization;
using System.Windows.Markup;
using FormatProvider = System.Globalization.CultureInfo;

namespace Infragistics.Prototypes.Extensions
{
	/// <summary>
	/// A MarkupExtension that supports conversion from one
	/// type to another using the System.Convert class to perform
	/// type conversion.
	/// </summary>
	public class ChangeType : MarkupExtension
	{
		/// <summary>
		/// The type being converted to.
		/// </summary>
		public System.Type TargetType { get; set; }

		/// <summary>
		/// The value being converted.
		/// </summary>
		public object Value { get; set; }

		/// <summary>
		/// Overriden method in MarkupExtension to fetch the value as an object 
		/// instance.  This method uses the System.Convert class to convert from 
		/// this markup extension's Value property to the TargetType specified.
		/// If a specialized conversion is not provided, this class can be 
		/// subclassed and have the TargetType property set in the constructor.
		/// </summary>
        /// <param name="serviceProvider">XAML Service provider</param>
		/// <returns>The converted value.</returns>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// The invariant culture makes "1.5" parse the same under any user locale. A null Value
			// throws for value-type targets but yields null for string.
			return Convert.ChangeType(Value, TargetType, FormatProvider.InvariantCulture);
		}
	}


	/// <summary>
	/// A converter that converts from one type to System.Int32.
	/// </summary>
	public class AsInt : ChangeType
	{
		/// <summary>
		/// Constructor that sets TargetType to Int32
		/// </summary>
		public AsInt()
		{
			// Strings such as "3.7" fail to parse as Int32. A double value is rounded to even
			// instead, so 2.5 becomes 2 and 3.7 becomes 4.
			TargetType = typeof(int);
		}
	}

	/// <summary>
	/// A converter that converts from one type to System.Double.
	/// </summary>
	public class AsDouble : ChangeType
	{
		/// <summary>
		/// Constructor that sets TargetType to Double
		/// </summary>
		public AsDouble()
		{
			TargetType = typeof(double);
		}
	}

	/// <summary>
	/// A converter that converts from one type to System.String.
	/// </summary>
	public class AsString : ChangeType
	{
		/// <summary>
		/// Constructor that sets TargetType to String
		/// </summary>
		public AsString()
		{
			TargetType = typeof(string);
		}
	}

	/// <summary>
	/// A MarkupExtension capable of converting a string literal into
	/// System.Boolean object instance by specifing the extension's
	/// Value property.
	/// </summary>
	public class AsBoolean : MarkupExtension
	{
		/// <summary>
		/// The value being converted.
		/// </summary>
		public bool Value { get; set; }

		/// <summary>
		/// Overriden method in MarkupExtension to fetch the value as an object 
		/// instance.  This method returns the Boolean value of the Value property
		/// of the markup extension.
		/// </summary>
        /// <param name="serviceProvider">XAML Service provider</param>
		/// <returns>A System.Boolean object instance.</returns>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// XAML has already turned the literal text into a bool by this point, so the value
			// only needs boxing.
			return Value;
		}
	}
} // Infragistics.Prototypes.Extensions
