using System;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report {

	/// <summary>
	/// Allows to define rounded corner for an element.
	/// </summary>
	public class Corner : SealableBase {
		#region Private members

		private Pen _pen;
		private float _radius;

		#endregion Private members

		#region Construction

		/// <summary>
		/// Initializes a new instance of Corner class.
		/// </summary>
		public Corner() {
		}

		/// <summary>
		/// Initializes a new instance of Corner class.
		/// </summary>
		/// <param name="pen">Border style.</param>
		/// <param name="radius">Corner radius.</param>
		public Corner(Pen pen, float radius) {
			// The pen may be null, but a negative radius is rejected.
			if (radius < 0f)
				throw new ArgumentOutOfRangeException("radius", "[0.0, ...]");

			_pen = pen;
			_radius = radius;
		}

		#endregion Construction

		#region Properties

		/// <summary>
		/// Gets or sets border style.
		/// </summary>
		public Pen Pen {
			get {
				return _pen;
			}
			set {
				VerifyNotSealed(this);
				_pen = value;
			}
		}

		/// <summary>
		/// Gets or sets corner radius.
		/// </summary>
		public float Radius {
			get {
				return _radius;
			}
			set {
				VerifyNotSealed(this);

				if (value < 0f)
					throw new ArgumentOutOfRangeException(null, "[0.0, ...]");

				_radius = value;
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Seals this instance, making it read only.
		/// </summary>
		public override void Seal() {
			// Sealing also seals the pen, so the whole corner becomes read only.
			base.Seal();

			if (Pen != null)
				Pen.Seal();
		}

		/// <summary>
		/// Counts as sealed only if the pen is sealed too. A null pen is treated as sealed.
		/// </summary>
		internal override bool VerifyMembersSealed() {
			if (Pen != null && !Pen.IsSealed)
				return false;

			return true;
		}

		#endregion Methods
	}
}
