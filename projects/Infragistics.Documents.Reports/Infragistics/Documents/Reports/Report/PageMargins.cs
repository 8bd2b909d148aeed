/*
 * Holds four non-negative page margins as floats, in left, top, right, bottom order, and keeps
 * four shared presets. The static constructor builds the presets and fills two lookup tables: one
 * maps a preset name to its instance, the other maps each preset's ToString text to its name. Name
 * and GetName look up that text, so any instance with equal values reports the preset's name. The
 * nested TypeConverter uses the same tables to turn strings into margins and back.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Report
{
	#region PageMargins

	/// <summary>
	/// The converter lets designers and property grids turn margins into strings and back, and emit
	/// constructor calls for serialization.
	/// </summary>
	[TypeConverter(typeof(PageMarginsTypeConverter))]
	[Serializable]
	public class PageMargins
	{
		#region Private Members

		/// <summary>
		/// Maps a preset name to its shared instance; lookups use the default comparer and are
		/// case-sensitive.
		/// </summary>
		private static Dictionary<string, PageMargins> _pageMargins = new Dictionary<string, PageMargins>(4);
		/// <summary>
		/// Maps a preset's ToString text to its name, so a preset is found by value rather than by
		/// reference.
		/// </summary>
		private static Dictionary<string, string> _names = new Dictionary<string, string>(4);

		private static PageMargins _pageMarginsNormal;
		private static PageMargins _pageMarginsNarrow;
		private static PageMargins _pageMarginsModerate;
		private static PageMargins _pageMarginsWide;

		private float _left;
		private float _top;
		private float _right;
		private float _bottom;
		#endregion //Private Members

		#region Constructor

		/// <summary>
		/// Runs before any static member is used, so the presets and both tables are filled before
		/// GetName or GetPageMargins is called. The four presets' values all differ, so no ToString
		/// key collides in _names.
		/// </summary>
		static PageMargins()
		{
			_pageMarginsNormal = new PageMargins(72, 72, 72, 72);
			_pageMarginsNarrow = new PageMargins(36, 36, 36, 36);
			_pageMarginsModerate = new PageMargins(54, 72, 54, 72);
			_pageMarginsWide = new PageMargins(144, 72, 144, 72);

			_pageMargins.Add("Normal", _pageMarginsNormal);
			_pageMargins.Add("Narrow", _pageMarginsNarrow);
			_pageMargins.Add("Moderate", _pageMarginsModerate);
			_pageMargins.Add("Wide", _pageMarginsWide);

			_names.Add(_pageMarginsNormal.ToString(), "Normal");
			_names.Add(_pageMarginsNarrow.ToString(), "Narrow");
			_names.Add(_pageMarginsModerate.ToString(), "Moderate");
			_names.Add(_pageMarginsWide.ToString(), "Wide");
		}

		/// <summary>
		/// Constructs a new <see cref="PageMargins"/> object.
		/// </summary>
		public PageMargins(float left, float top, float right, float bottom)
		{
			// Each side must be zero or more; a negative value throws ArgumentOutOfRangeException,
			// and values are neither rounded nor capped.
			if (left < 0)
				throw new ArgumentOutOfRangeException("width", "[0.0, ...]");
			if (top < 0)
				throw new ArgumentOutOfRangeException("height", "[0.0, ...]");
			if (right < 0)
				throw new ArgumentOutOfRangeException("height", "[0.0, ...]");
			if (bottom < 0)
				throw new ArgumentOutOfRangeException("height", "[0.0, ...]");
			_left = left;
			_top = top;
			_right = right;
			_bottom = bottom;
		}
		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Get the Left Margin value
		/// </summary>
		public float Left
		{
			get { return _left; }
		}

		/// <summary>
		/// Get the Top Margin value
		/// </summary>
		public float Top
		{
			get { return _top; }
		}

		/// <summary>
		/// Get the Right Margin value
		/// </summary>
		public float Right
		{
			get { return _right; }
		}

		/// <summary>
		/// Get the Bottom Margin value
		/// </summary>
		public float Bottom
		{
			get { return _bottom; }
		}

		/// <summary>
		/// Get the name of the PageMargin
		/// </summary>
		public string Name 
		{
			// Matched by value: new PageMargins(36, 36, 36, 36).Name returns Narrow, and margins
			// that match no preset give null.
			get { return GetName(this); }
		}

		/// <summary>
		/// Gets <see cref="PageMargins"/> object with normal margins.
		/// </summary>
		public static PageMargins Normal
		{
			get { return _pageMarginsNormal; }
		}

		/// <summary>
		/// Gets <see cref="PageMargins"/> object with narrow margins.
		/// </summary>
		public static PageMargins Narrow
		{
			get { return _pageMarginsNarrow; }
		}

		/// <summary>
		/// Gets <see cref="PageMargins"/> object with moderate margins.
		/// </summary>
		public static PageMargins Moderate
		{
			get { return _pageMarginsModerate; }
		}

		/// <summary>
		/// Gets <see cref="PageMargins"/> object with wide margins.
		/// </summary>
		public static PageMargins Wide
		{
			get { return _pageMarginsWide; }
		}
		#endregion //Properties

		#region Methods

		#region Shared Methods

		/// <summary>
		/// Return the name of the PageMargin
		/// </summary>
		public static string GetName(PageMargins pageMargins)
		{
			if (pageMargins == null)
				return null;

			// Builds the same text that the static constructor used as keys, so a match needs all
			// four formatted values to be equal.
			string key = pageMargins.ToString();
			if (_names.ContainsKey(key))
				return _names[key];
			return null;
		}

		/// <summary>
		/// Get the PageMargins object
		/// </summary>
		public static PageMargins GetPageMargins(string name)
		{
			if (name == null)
				return null;
			if (_pageMargins.ContainsKey(name))
				return _pageMargins[name];
			return null;
		}

		#endregion // Shared Methods

		/// <summary>
		/// Joins left, top, right and bottom with a comma and a space, using the one number format
		/// from Utils.Converter, so keys built in the static constructor and in GetName match; for
		/// example, Moderate gives 54, 72, 54, 72.
		/// </summary>
		public override string ToString()
		{
			return _left.ToString(Infragistics.Documents.Reports.Utils.Converter.NumberFormatInfo) + ", " +
				_top.ToString(Infragistics.Documents.Reports.Utils.Converter.NumberFormatInfo) + ", " +
				_right.ToString(Infragistics.Documents.Reports.Utils.Converter.NumberFormatInfo) + ", " +
				_bottom.ToString(Infragistics.Documents.Reports.Utils.Converter.NumberFormatInfo);
		}
		#endregion //Methods

		#region TypeConverter subClass

		/// <summary>
		/// Targets are string and InstanceDescriptor and the only source is string; other types go
		/// to the TypeConverter base.
		/// </summary>
		private class PageMarginsTypeConverter : TypeConverter
		{
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				if (sourceType == typeof(string))
				{
					return true;
				}
				return base.CanConvertFrom(context, sourceType);
			}

			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				if (destinationType == typeof(string))
					return true;
				else if (destinationType == typeof(InstanceDescriptor))
					return true;
				return base.CanConvertTo(context, destinationType);
			}

			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
			{
				PageMargins pageMargins = value as PageMargins;

				if (typeof(string) == destinationType && pageMargins != null)
				{
					// A value equal to a preset converts to the preset's name, such as Wide for
					// 144, 72, 144, 72; the numeric form is built only for other values.
					if (pageMargins.Name != null && pageMargins.Name.Length > 0)
						return pageMargins.Name;

					if (culture == null)
						culture = System.Globalization.CultureInfo.CurrentCulture;

					string separator = culture.TextInfo.ListSeparator;

					// string.Format formats the numbers with the current culture; only the
					// separator comes from the culture argument. With a comma separator, margins
					// 10, 20, 30, 40 give 10, 20, 30, 40.
					return string.Format("{0}{4} {1}{4} {2}{4} {3}",
						pageMargins.Left,
						pageMargins.Top,
						pageMargins.Right,
						pageMargins.Bottom,
						separator);
				}
				else
				{
					if (destinationType == typeof(InstanceDescriptor) && pageMargins != null)
					{
						// Describes a call to the four-float constructor with the current values;
						// the true flag marks the description as complete for designer code
						// generation.
						ConstructorInfo ci = typeof(PageMargins).GetConstructor(new Type[] { typeof(Single), typeof(Single), typeof(Single), typeof(Single) });
						if (ci != null)
						{
							return new InstanceDescriptor(ci, new object[] { pageMargins.Left, pageMargins.Top, pageMargins.Right, pageMargins.Bottom }, true);
						}
					}

					return base.ConvertTo(context, culture, value, destinationType);
				}
			}

			public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
			{
				if (value is string)
				{
					//get our separator char
					if (culture == null)
						culture = System.Globalization.CultureInfo.CurrentCulture;

					string separator = culture.TextInfo.ListSeparator;

					string text = ((string)value).Trim();

					// A blank or all-whitespace string converts to the shared Normal preset.
					if (text.Length == 0)
						return PageMargins.Normal;

					//see if this name exists in our default collection...
					PageMargins pms = PageMargins.GetPageMargins(text);

					// Preset names are tried before parsing, so Narrow returns the shared instance
					// itself.
					if (pms != null)
						return pms;

					//if it didn't exist, then we need to parse it...
					String[] components = text.Split(new Char[] { separator[0] });

					// The split uses only the first character of the list separator and needs
					// exactly four parts, so 10,20,30 or 10,20,30,40,50 throws ArgumentException.
					if (components.Length != 4)
					{
						throw new ArgumentException(string.Format("Unable to parse text '{0}' into a PageMargins. Expected format is 'Width, Height'", text));
					}

					//convert the strings to integer values
					TypeConverter intConverter = TypeDescriptor.GetConverter(typeof(Int32));

					Int32[] margins = new Int32[4];
					for (int i = 0; i < margins.Length; i++)
					{
						// Each part is parsed as Int32, so a fractional part such as 1.5 makes the
						// conversion fail with an exception; margins read from text are always
						// whole numbers.
						margins[i] = (Int32)intConverter.ConvertFromString(components[i]);
					}

					// A negative number passes parsing but is rejected by the constructor.
					return new PageMargins(margins[0], margins[1], margins[2], margins[3]);
				}
				else
				{
					return base.ConvertFrom(context, culture, value);
				}
			}
		}

		#endregion //TypeConverter subClass
	}
	#endregion // PageMargins
}
