/*
 * Holds a left and a right distance, each kept at zero or above. Every constructor and setter
 * throws ArgumentOutOfRangeException on a negative value, and the parameterless constructor leaves
 * both sides at zero.
 */
using System;
namespace Infragistics.Documents.Reports.Report {
	public class HorizontalMargins {
		float _left;
		float _right;
		public HorizontalMargins() {
		}
		public HorizontalMargins(float value) {
			if ( value < 0.0F )
				throw new ArgumentOutOfRangeException("value", "[0.0, ...]");
			_left = value;
			_right = value;
		}
		/// <summary>
		/// Left is checked before right, so when both are negative the exception names left.
		/// </summary>
		public HorizontalMargins(float left, float right) {
			if ( left < 0.0F )
				throw new ArgumentOutOfRangeException("left", "[0.0, ...]");
			if ( right < 0.0F )
				throw new ArgumentOutOfRangeException("right", "[0.0, ...]");
			_left = left;
			_right = right;
		}
		/// <summary>
		/// Write-only; it sets both sides to one value, which are then read through Left and Right.
		/// </summary>
		public float All {
			set {
				if ( value < 0.0F )
					throw new ArgumentOutOfRangeException(null, "[0.0, ...]");
				_left = value;
				_right = value;
			}
		}
		public float Left {
			get {
				return _left;
			}
			set {
				if ( value < 0.0F )
					throw new ArgumentOutOfRangeException(null, "[0.0, ...]");
				_left = value;
			}
		}
		public float Right {
			get {
				return _right;
			}
			set {
				if ( value < 0.0F )
					throw new ArgumentOutOfRangeException(null, "[0.0, ...]");
				_right = value;
			}
		}
	}
}
