using System;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report {

	/// <summary>
	/// Specifies corners for individual sides of the report element.
	/// </summary>
	public class Corners : SealableBase {
		#region Private members

		private Corner _topLeft;
		private Corner _topRight;
		private Corner _bottomLeft;
		private Corner _bottomRight;

		#endregion Private members

		#region Construction

		/// <summary>
		/// Initializes a new instance of Corners class.
		/// </summary>
		public Corners() {
		}

		/// <summary>
		/// Initializes a new instance of Corners class.
		/// </summary>
		/// <param name="pen">Border style for all sides of the div.</param>
		/// <param name="radius">Corner radius for all sides of the div.</param>
		public Corners(Pen pen, float radius) {
			All = new Corner(pen, radius);
		}

		#endregion Construction

		#region Properties

		/// <summary>
		/// Sets corners for all sides of the report element.
		/// </summary>
		public Corner All {
			// The same Corner instance is shared by all four corners, so changing one of them
			// changes all four. This setter does not check the sealed state, unlike the individual
			// setters.
			set {
				if (value == null)
					throw new ArgumentNullException();

				_topLeft = value;
				_topRight = value;
				_bottomLeft = value;
				_bottomRight = value;
			}
		}

		/// <summary>
		/// Gets or sets corner for bottom left side of the report element.
		/// </summary>
		public Corner BottomLeft {
			get {
				// Reading a corner getter creates a default Corner when there is none, which makes
				// its Has property true afterwards. Check the Has property before reading if
				// presence matters.
				if (_bottomLeft == null)
					_bottomLeft = new Corner();

				return _bottomLeft;
			}
			set {
				VerifyNotSealed(this);
				_bottomLeft = value;
			}
		}

		/// <summary>
		/// Gets or sets corner for bottom right side of the report element.
		/// </summary>
		public Corner BottomRight {
			get {
				if (_bottomRight == null)
					_bottomRight = new Corner();

				return _bottomRight;
			}
			set {
				VerifyNotSealed(this);
				_bottomRight = value;
			}
		}

		/// <summary>
		/// Indicates whether all sides contain corners.
		/// </summary>
		public bool HasAll {
			get {
				return (HasBottomLeft && HasBottomRight && HasTopLeft && HasTopRight);
			}
		}

		/// <summary>
		/// Indicates whether bottom left side of the report element contains corner.
		/// </summary>
		public bool HasBottomLeft {
			get {
				return (_bottomLeft != null);
			}
		}

		/// <summary>
		/// Indicates whether bottom right side of the report element contains corner.
		/// </summary>
		public bool HasBottomRight {
			get {
				return (_bottomRight != null);
			}
		}

		/// <summary>
		/// Indicates whether top left side of the report element contains corner.
		/// </summary>
		public bool HasTopLeft {
			get {
				return (_topLeft != null);
			}
		}

		/// <summary>
		/// Indicates whether top right side of the report element contains corner.
		/// </summary>
		public bool HasTopRight {
			get {
				return (_topRight != null);
			}
		}

		/// <summary>
		/// Gets or sets corner for top left side of the report element.
		/// </summary>
		public Corner TopLeft {
			get {
				if (_topLeft == null)
					_topLeft = new Corner();

				return _topLeft;
			}
			set {
				VerifyNotSealed(this);
				_topLeft = value;
			}
		}

		/// <summary>
		/// Gets or sets corner for top right side of the report element.
		/// </summary>
		public Corner TopRight {
			get {
				if (_topRight == null)
					_topRight = new Corner();

				return _topRight;
			}
			set {
				VerifyNotSealed(this);
				_topRight = value;
			}
		}

		#endregion Properties
	}
}
