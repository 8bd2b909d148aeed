using System;

using Infragistics.Documents.Reports.Report.List;

namespace Infragistics.Documents.Reports.Report.List
{
	/// <summary>
	/// List pattern.
	/// </summary>
	public class ListPattern
	{
		#region Constructor

		/// <summary>
		/// The defaults match those of a new List, so applying a fresh pattern keeps the numbering
		/// and spacing.
		/// </summary>
		public ListPattern()
		{
			_bullets = new Bullets();
			_startNumber = 1;
			_interval = 5;
			_borders = new Borders();
		}

		#endregion

		#region Background

		private Background _background;

		/// <summary>
		/// Background color.
		/// </summary>
		public Background Background
		{
			get
			{
				// Created on first read so callers can set nested properties without allocating.
				if (null == _background)
					_background = new Background();
				return _background;
			}
			set
			{
				if (null == value)
					throw new ArgumentNullException();
				_background = value;
			}
		}

		#endregion

		#region Borders

		private Borders _borders;

		/// <summary>
		/// Borders of the list.
		/// </summary>
		public Borders Borders
		{
			get { return _borders; }
			set
			{
				if (null == value)
					throw new ArgumentNullException();
				_borders = value;
			}
		}

		#endregion

		#region Bullets

		private Bullets _bullets;

		/// <summary>
		/// The appearance of bullets.
		/// </summary>
		public Bullets Bullets
		{
			get { return _bullets; }
			set
			{
				if (null == value)
					throw new ArgumentNullException();
				_bullets = value;
			}
		}

		#endregion

		#region Interval

		private float _interval;

		/// <summary>
		/// The gap between the items of the list.
		/// </summary>
		public float Interval
		{
			get { return _interval; }
			set { _interval = value; }
		}

		#endregion

		#region Paddings

		private Paddings _paddings;

		/// <summary>
		/// Containing paddings of the list.
		/// </summary>
		public Paddings Paddings
		{
			get
			{
				if (null == _paddings)
					_paddings = new Paddings();
				return _paddings;
			}
			set { _paddings = value; }
		}

		#endregion

		#region Margins

		private Margins _margins;

		/// <summary>
		/// Containing margins of the list.
		/// </summary>
		public Margins Margins
		{
			get
			{
				if (null == _margins)
					_margins = new Margins();
				return _margins;
			}
			set { _margins = value; }
		}

		#endregion

		#region StartNumber

		private int _startNumber;

		/// <summary>
		/// Number of the first item in a list with numbered bullets.
		/// </summary>
		public int StartNumber
		{
			get { return _startNumber; }
			set { _startNumber = value; }
		}

		#endregion

		#region Apply

		/// <summary>
		/// Applyes the pattern to a list.
		/// </summary>
		public void Apply(IList list)
		{
			if (null == list)
				throw new ArgumentNullException("list");

			// The list gets the pattern's instances, not copies, so later changes through the
			// pattern can reach every list it was applied to.
			list.Bullets = _bullets;
			list.StartNumber = _startNumber;
			list.Interval = _interval;
			// Margins, paddings and background are passed as stored and may be null if their
			// getters were never read, which clears them on the list.
			list.Borders = _borders;
			list.Margins = _margins;
			list.Paddings = _paddings;
			list.Background = _background;
		}

		#endregion
	}
}
