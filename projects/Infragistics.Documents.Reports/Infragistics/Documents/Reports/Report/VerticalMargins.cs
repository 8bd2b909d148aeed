/*
 * Holds a top and a bottom distance, each kept at zero or above. The parameterless constructor
 * leaves both at zero, and any negative value from a constructor or setter throws
 * ArgumentOutOfRangeException.
 */
using System;
namespace Infragistics.Documents.Reports.Report {
	public class VerticalMargins {

		float _top;
		float _bottom;

		public VerticalMargins() {
		}

		public VerticalMargins(float value) {
			if ( value < 0.0F )
				throw new ArgumentOutOfRangeException("value", "[0.0, ...]");
			_top = value;
			_bottom = value;
		}

		/// <summary>
		/// Top is checked before bottom, so when both are negative the exception names top.
		/// </summary>
		public VerticalMargins(float top, float bottom) {
			if ( top < 0 )
				throw new ArgumentOutOfRangeException("top", "[0.0, ...]");
			if ( bottom < 0 )
				throw new ArgumentOutOfRangeException("bottom", "[0.0, ...]");
			_top = top;
			_bottom = bottom;
		}

		/// <summary>
		/// Write-only; it sets top and bottom to one value.
		/// </summary>
		public float All {
			set {
				if ( value < 0.0F )
					throw new ArgumentOutOfRangeException(null, "[0.0, ...]");
				_top = value;
				_bottom = value;
			}
		}		

		public float Bottom {
			get {
				return _bottom;
			}
			set {
				if ( value < 0.0F )
					throw new ArgumentOutOfRangeException(null, "[0.0, ...]");
				_bottom = value;
			}
		}

		public float Top {
			get {
				return _top;
			}
			set {
				if ( value < 0.0F )
					throw new ArgumentOutOfRangeException(null, "[0.0, ...]");
				_top = value;
			}
		}
	}
}
