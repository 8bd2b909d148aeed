using System;

namespace Infragistics.Documents.Reports.Report {
	/// <summary>
	/// Defines a height of the element expressed as a percentage of the residual height.
	/// </summary>
	public class RelativeHeight : Height {
		#region Private members

		private float _value;
		private Constraint _constraint;

		#endregion Private members

		#region Construction

		/// <summary>
		/// Initializes a new instance of RelativeHeight class.
		/// </summary>
		/// <param name="value">Height of the element.</param>
		public RelativeHeight(float value) {
			// Negative percentages are rejected. Values over 100 are allowed and give a height
			// larger than the free height.
			if (value < 0f)
				throw new ArgumentOutOfRangeException("value", "[0.0, ...]");

			_value = value;
		}

		/// <summary>
		/// Initializes a new instance of RelativeHeight class.
		/// </summary>
		/// <param name="value">Height of the element.</param>
		/// <param name="min">Minimum height of the element.</param>
		/// <param name="max">Maximum height of the element.</param>
		public RelativeHeight(float value, float min, float max) {
			if (value < 0f)
				throw new ArgumentOutOfRangeException("value", "[0.0, ...]");

			_value = value;
			// The constraint clamps the computed height after the percentage has been applied.
			_constraint = new Constraint(min, max);
		}

		#endregion Construction

		#region Height members

		internal override HeightType Type {
			get {
				return HeightType.Relative;
			}
		}

		#endregion Height members

		#region Properties

		/// <summary>
		/// Gets or sets height constraint.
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
		/// Gets or sets height of the element.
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
