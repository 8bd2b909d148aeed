using System;

namespace Infragistics.Documents.Reports.Report {
	/// <summary>
	/// Defines a height of the element expressed as an absolute value in points.
	/// </summary>
	public class FixedHeight : Height {
		#region Private members

		private float _value;

		#endregion Private members

		#region Construction

		/// <summary>
		/// Initializes a new instance of FixedHeight class.
		/// </summary>
		/// <param name="value">Height of the element.</param>
		public FixedHeight(float value) {
			// A negative height is rejected. Zero is allowed.
			if (value < 0f)
				throw new ArgumentOutOfRangeException("value", "[0.0, ...]");

			_value = value;
		}

		#endregion Construction

		#region Properties

		/// <summary>
		/// Returns height of the element.
		/// </summary>
		public float Value {
			get {
				return _value;
			}
		}

		#endregion Properties

		#region Height members

		internal override HeightType Type {
			get {
				return HeightType.Fixed;
			}
		}

		#endregion Height members
	}
}
