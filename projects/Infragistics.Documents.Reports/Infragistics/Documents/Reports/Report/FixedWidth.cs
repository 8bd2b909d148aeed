using System;

namespace Infragistics.Documents.Reports.Report {
	/// <summary>
	/// Defines a width of the element expressed as an absolute value in points.
	/// </summary>
	public class FixedWidth : Width {
		#region Private members

		private float _value;

		#endregion Private members

		#region Construction

		/// <summary>
		/// Initializes a new instance of FixedWidth class.
		/// </summary>
		/// <param name="value">Width of the element.</param>
		public FixedWidth(float value) {
			// A negative width is rejected. Zero is allowed.
			if (value < 0f)
				throw new ArgumentOutOfRangeException("value", "[0.0, ...]");

			_value = value;
		}

		#endregion Construction

		#region Properties

		/// <summary>
		/// Returns width of the element.
		/// </summary>
		public float Value {
			get {
				return _value;
			}
		}

		#endregion Properties

		#region Width members

		internal override WidthType Type {
			get {
				return WidthType.Fixed;
			}
		}

		#endregion Width members
	}
}
