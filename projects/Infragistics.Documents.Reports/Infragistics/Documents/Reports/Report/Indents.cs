using System;

namespace Infragistics.Documents.Reports.Report {

	/// <summary>
	/// Specifies indents for individual sides of the div.
	/// </summary>
	public class Indents {
		#region Private members

		private float _left;
		private float _right;
		private float _top;
		private float _bottom;

		#endregion Private members

		#region Construction

		/// <summary>
		/// Initializes a new instance of Indents class.
		/// </summary>
		public Indents() {
		}

		/// <summary>
		/// Initializes a new instance of Indents class.
		/// </summary>
		/// <param name="value">Indent for all sides of the div.</param>
		public Indents(float value) {
			// Every setter and constructor rejects negative values, so all four sides are always
			// zero or more.
			if (value < 0f)
				throw new ArgumentOutOfRangeException("value", "[0.0, ...]");

			_left = value;
			_right = value;
			_top = value;
			_bottom = value;
		}

		/// <summary>
		/// Initializes a new instance of Indents class.
		/// </summary>
		/// <param name="h">Horizontal indent for all sides of the div.</param>
		/// <param name="v">Vertical indent for all sides of the div.</param>
		public Indents(float h, float v) {
			if (h < 0f)
				throw new ArgumentOutOfRangeException("h", "[0.0, ...]");

			if (v < 0f)
				throw new ArgumentOutOfRangeException("v", "[0.0, ...]");

			_left = h;
			_right = h;
			_top = v;
			_bottom = v;
		}

		/// <summary>
		/// Initializes a new instance of Indents class.
		/// </summary>
		/// <param name="left">Left indent for all sides of the div.</param>
		/// <param name="right">Right indent for all sides of the div.</param>
		/// <param name="top">Top indent for all sides of the div.</param>
		/// <param name="bottom">Bottom indent for all sides of the div.</param>
		public Indents(float left, float right, float top, float bottom) {
			if (left < 0f)
				throw new ArgumentOutOfRangeException("left", "[0.0, ...]");

			if (right < 0f)
				throw new ArgumentOutOfRangeException("right", "[0.0, ...]");

			if (top < 0f)
				throw new ArgumentOutOfRangeException("top", "[0.0, ...]");

			if (bottom < 0f)
				throw new ArgumentOutOfRangeException("bottom", "[0.0, ...]");

			_left = left;
			_right = right;
			_top = top;
			_bottom = bottom;
		}

		#endregion Construction

		#region Properties

		/// <summary>
		/// Sets all indents with the defined value.
		/// </summary>
		public float All {
			// Write-only shorthand that sets all four sides. Read each side separately.
			set {
				if (value < 0f)
					throw new ArgumentOutOfRangeException(null, "[0.0, ...]");

				_left = value;
				_right = value;
				_top = value;
				_bottom = value;
			}
		}

		/// <summary>
		/// Gets or sets indent for bottom side of the div.
		/// </summary>
		public float Bottom {
			get {
				return _bottom;
			}
			set {
				if (value < 0f)
					throw new ArgumentOutOfRangeException(null, "[0.0, ...]");

				_bottom = value;
			}
		}

		/// <summary>
		/// Sets horizontal indents with the defined value.
		/// </summary>
		public float Horizontal {
			// Write-only shorthand that sets Left and Right together.
			set {
				if (value < 0f)
					throw new ArgumentOutOfRangeException(null, "[0.0, ...]");

				_left = value;
				_right = value;
			}
		}

		/// <summary>
		/// Gets or sets indent for left side of the div.
		/// </summary>
		public float Left {
			get {
				return _left;
			}
			set {
				if (value < 0f)
					throw new ArgumentOutOfRangeException(null, "[0.0, ...]");

				_left = value;
			}
		}

		/// <summary>
		/// Gets or sets indent for right side of the div.
		/// </summary>
		public float Right {
			get {
				return _right;
			}
			set {
				if (value < 0f)
					throw new ArgumentOutOfRangeException(null, "[0.0, ...]");

				_right = value;
			}
		}

		/// <summary>
		/// Gets or sets indent for top side of the div.
		/// </summary>
		public float Top {
			get {
				return _top;
			}
			set {
				if (value < 0f)
					throw new ArgumentOutOfRangeException(null, "[0.0, ...]");

				_top = value;
			}
		}

		/// <summary>
		/// Sets vertical indents with the defined value.
		/// </summary>
		public float Vertical {
			// Write-only shorthand that sets Top and Bottom together.
			set {
				if (value < 0f)
					throw new ArgumentOutOfRangeException(null, "[0.0, ...]");

				_top = value;
				_bottom = value;
			}
		}

		#endregion Properties
	}
}
