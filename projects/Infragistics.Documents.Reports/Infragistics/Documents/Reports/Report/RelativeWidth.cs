using System;

namespace Infragistics.Documents.Reports.Report {
	/// <summary>
	/// Defines a width of the element expressed as a percentage of the client area width.
	/// </summary>
	public class RelativeWidth : Width {
		#region Private members

		private float _value;
		private Constraint _constraint;

		#endregion Private members

		#region Construction

		/// <summary>
		/// Initializes a new instance of RelativeWidth class.
		/// </summary>
		/// <param name="value">Width of the element.</param>
		public RelativeWidth(float value) {
			// Negative percentages are rejected. Values over 100 are allowed and give a width
			// larger than the client area.
			if (value < 0f)
				throw new ArgumentOutOfRangeException("value", "[0.0, ...]");

			_value = value;
		}

		/// <summary>
		/// Initializes a new instance of RelativeWidth class.
		/// </summary>
		/// <param name="value">Width of the element.</param>
		/// <param name="min">Minimum width of the element.</param>
		/// <param name="max">Maximum width of the element.</param>
		public RelativeWidth(float value, float min, float max) {
			if (value < 0f)
				throw new ArgumentOutOfRangeException("value", "[0.0, ...]");

			_value = value;
			// The constraint clamps the computed width after the percentage has been applied.
			_constraint = new Constraint(min, max);
		}

		#endregion Construction

		#region Width members

		internal override WidthType Type {
			get {
				return WidthType.Relative;
			}
		}

		#endregion Width members

		#region Properties

		/// <summary>
		/// Gets or sets width constraint.
		/// </summary>
		public Constraint Constraint {
			get {
				return _constraint;
			}
			set {
				_constraint = value;
			}
		}

		/// <summary>
		/// Gets or sets width of the element.
		/// </summary>
		public float Value {
			get {
				return _value;
			}
			set {
				if (value < 0f)
					throw new ArgumentOutOfRangeException(null, "[0.0, ...]");

				_value = value;
			}
		}

		#endregion Properties
	}
}
