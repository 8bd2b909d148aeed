using System;

using Infragistics.Documents.Reports.Graphics;




namespace Infragistics.Documents.Reports.Report
{
	/// <summary>
	/// Represents the borders fore a rectangular shape
	/// </summary>
	public class Borders : SealableBase
	{
		#region Fields

		/// <summary>
		/// Each side is stored separately but may share one Border instance, so changing a shared
		/// Border through one side also changes the others.
		/// </summary>
		private Border _left;
		private Border _right;
		private Border _top;
		private Border _bottom;
		private Corners _corners;

		#endregion Fields

		
		#region Constructors

		/// <summary>
		/// Cunstructs a new instance of the Borders visual element class
		/// </summary>
		public Borders()
		{
		}


		/// <summary>
		/// Cunstructs a new instance of the Borders visual element class
		/// </summary>
		public Borders(Pen pen)
		{
			this.All = new Border(pen);
		}


		/// <summary>
		/// Cunstructs a new instance of the Borders visual element class
		/// </summary>
		public Borders(Pen pen, float radius) : this(pen)
		{
			// The corners use the same pen as the sides, with the given radius.
			_corners = new Corners(pen, radius);
		}


		/// <summary>
		/// Cunstructs a new instance of the Borders visual element class
		/// </summary>
		public Borders(Pen h, Pen v)
		{
			// A null pen leaves that pair of sides unset, so its Has flags stay false.
			if (h != null) this.Horizontal = new Border(h);
			if (v != null) this.Vertical = new Border(v);
		}


		/// <summary>
		/// Cunstructs a new instance of the Borders visual element class
		/// </summary>
		public Borders(Pen left, Pen right, Pen top, Pen bottom)
		{
			_left = new Border(left);
			_right = new Border(right);
			_top = new Border(top);
			_bottom = new Border(bottom);
		}

		#endregion Constructors


		#region Properties

		/// <summary>
		/// Sets the border object for all the sides
		/// </summary>
		public Border All
		{
			set
			{
				// The seal check comes first, so a sealed instance throws even when the value is
				// null.
				SealableBase.VerifyNotSealed(this);
				if (value == null) throw new ArgumentNullException();
				_left		= value;
				_right		= value;
				_top		= value;
				_bottom	= value;
			}
		}


		/// <summary>
		/// Gets/sets the border object for the bottom
		/// </summary>
		public Border Bottom
		{
			get
			{
				// Reading a side creates an empty Border, which makes the matching Has flag true
				// from then on; check the Has flag first to test without side effects.
				if (_bottom == null) _bottom = new Border();
				return _bottom;
			}
			set
			{
				SealableBase.VerifyNotSealed(this);
				if (value == null) throw new ArgumentNullException();
				_bottom = value;
			}
		}


		/// <summary>
		/// Gets/sets the corners border settings
		/// </summary>
		public Corners Corners
		{
			get
			{
				// As with the sides, reading this property creates an empty Corners object when
				// none is set.
				if (_corners == null) _corners = new Corners();
				return _corners;
			}
			set
			{
				SealableBase.VerifyNotSealed(this);
				// Unlike the side setters, null is accepted here, and the next read replaces it
				// with an empty Corners.
				_corners = value;
			}
		}


		/// <summary>
		/// Gets a value indicating whether there are borders defined for all the sides
		/// </summary>
		public bool HasAll
		{
			get
			{
				return this.HasBottom && this.HasLeft && this.HasRight && this.HasTop;
			}
		}


		/// <summary>
		/// Gets a value indicating whether there is a border object for the bottom
		/// </summary>
		public bool HasBottom
		{
			get { return _bottom != null; }
		}


		/// <summary>
		/// Gets a value indicating whether there is a border object for the left
		/// </summary>
		public bool HasLeft
		{
			get { return _left != null; }
		}


		/// <summary>
		/// Gets a value indicating whether there is a border object for the right
		/// </summary>
		public bool HasRight
		{
			get { return _right != null; }
		}


		/// <summary>
		/// Gets a value indicating whether there is a border object for the top
		/// </summary>
		public bool HasTop
		{
			get { return _top != null; }
		}


		/// <summary>
		/// Sets a border object for the horizontal sides
		/// </summary>
		public Border Horizontal
		{
			set
			{
				SealableBase.VerifyNotSealed(this);
				// This sets left and right, not top and bottom, and null is allowed, which clears
				// both sides.
				_left	= value;
				_right	= value;
			}
		}


		/// <summary>
		/// Gets/sets the border object for the left
		/// </summary>
		public Border Left
		{
			get
			{
				if (_left == null) _left = new Border();
				return _left;
			}
			set
			{
				SealableBase.VerifyNotSealed(this);
				_left = value;
			}
		}


		/// <summary>
		/// Gets/sets the border object for the right
		/// </summary>
		public Border Right
		{
			get
			{
				if (_right == null) _right = new Border();
				return _right;
			}
			set
			{
				SealableBase.VerifyNotSealed(this);
				_right = value;
			}
		}


		/// <summary>
		/// Gets/sets the border object for the top
		/// </summary>
		public Border Top
		{
			get
			{
				if (_top == null) _top = new Border();
				return _top;
			}
			set
			{
				SealableBase.VerifyNotSealed(this);
				_top = value;
			}
		}


		/// <summary>
		/// Sets a border object for the vertical sides
		/// </summary>
		public Border Vertical
		{
			set
			{
				SealableBase.VerifyNotSealed(this);
				// This sets top and bottom, and null is allowed, which clears both sides.
				_top		= value;
				_bottom	= value;
			}
		}

		#endregion Properties


		#region Methods

		/// <summary>
		/// Marks the object as read-only (sealed) and also seals the children
		/// </summary>
		public override void Seal()
		{
			base.Seal();
			// This goes through the getter, so sealing creates an empty Corners when none was set,
			// and VerifyMembersSealed then sees it sealed.
			this.Corners.Seal();
		}


		internal override bool VerifyMembersSealed()
		{
			// Only the corners are checked, because the side Borders are never sealed here.
			if (_corners != null && ! _corners.IsSealed) return false;
			return true;
		}

		#endregion Methods

	} // Borders
} // Infragistics.Documents.Reports.Report
