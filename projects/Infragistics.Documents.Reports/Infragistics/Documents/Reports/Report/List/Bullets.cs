/*
 * Describes how list items are marked: a bullet type or custom glyph, a text style, an indent,
 * offsets and a number template. A static constructor builds ten shared predefined instances and
 * registers each one under its type name. They can be reached through the static properties, or by
 * name through GetBullets. Every instance constructor funnels into the three-argument one, which
 * supplies the default indent of 15 where none is given and picks the template.
 */
using System;
using System.Collections.Generic;
using Infragistics.Documents.Reports.Report.Text;

namespace Infragistics.Documents.Reports.Report.List
{
    #region Bullets

    public class Bullets
    {
        /// <summary>
        /// Lookup table for GetBullets, keyed by the exact type names; it is filled once in the
        /// static constructor and only read afterwards.
        /// </summary>
        private static Dictionary<string, Bullets> _bullets;
        private static Bullets _bulletsBlackCircle;
        private static Bullets _bulletsWhiteCircle;
        private static Bullets _bulletsBlackSquare;
        private static Bullets _bulletsWhiteSquare;
        private static Bullets _bulletsAsterisk;
        private static Bullets _bulletsDecimal;
        private static Bullets _bulletsSmallLetters;
        private static Bullets _bulletsBigLetters;
        private static Bullets _bulletsSmallRoman;
        private static Bullets _bulletsBigRoman;

        private BulletType _type;
        private Style _style;
        private string _template;
        /// <summary>
        /// Character code for Custom bullets; it stays 0 for built-in types unless set.
        /// </summary>
        private int _glyph;
        private float _indent;
        private float _offsetX;
        private float _offsetY;

        #region Construcors

        /// <summary>
        /// The predefined instances are ordinary mutable objects shared by every caller. Changing
        /// Indent, Style or Template on, for example, Bullets.Decimal changes it for everything
        /// that uses that instance.
        /// </summary>
        static Bullets()
        {
            _bullets = new Dictionary<string, Bullets>(25);
            _bulletsBlackCircle = new Bullets(BulletType.BlackCircle);
            _bulletsWhiteCircle = new Bullets(BulletType.WhiteCircle);
            _bulletsBlackSquare = new Bullets(BulletType.BlackSquare);
            _bulletsWhiteSquare = new Bullets(BulletType.WhiteSquare);
            _bulletsAsterisk = new Bullets(BulletType.Asterisk);
            _bulletsDecimal = new Bullets(BulletType.Decimal);
            _bulletsSmallLetters = new Bullets(BulletType.SmallLetters);
            _bulletsBigLetters = new Bullets(BulletType.BigLetters);
            _bulletsSmallRoman = new Bullets(BulletType.SmallRoman);
            _bulletsBigRoman = new Bullets(BulletType.BigRoman);

            _bullets.Add("BlackCircle", _bulletsBlackCircle);
            _bullets.Add("WhiteCircle", _bulletsWhiteCircle);
            _bullets.Add("BlackSquare", _bulletsBlackSquare);
            _bullets.Add("WhiteSquare", _bulletsWhiteSquare);
            _bullets.Add("Asterisk", _bulletsAsterisk);
            _bullets.Add("Decimal", _bulletsDecimal);
            _bullets.Add("SmallLetters", _bulletsSmallLetters);
            _bullets.Add("BigLetters", _bulletsBigLetters);
            _bullets.Add("SmallRoman", _bulletsSmallRoman);
            _bullets.Add("BigRoman", _bulletsBigRoman);
        }

        public Bullets()
            : this(BulletType.BlackCircle, 15.0f, Infragistics.Documents.Reports.Report.Text.Text.DefaultStyle)
        {
        }

        public Bullets(BulletType type)
            : this(type, 15.0f, Infragistics.Documents.Reports.Report.Text.Text.DefaultStyle)
        {
        }

        public Bullets(BulletType type, Infragistics.Documents.Reports.Report.Text.Style style)
            : this(type, 15.0f, style)
        {
        }

        /// <summary>
        /// Glyph constructors set the type to Custom, so the chained constructor gives them the
        /// "{0})" template.
        /// </summary>
        public Bullets(int glyph)
            : this(BulletType.Custom, 15.0f, Infragistics.Documents.Reports.Report.Text.Text.DefaultStyle)
        {
            _glyph = glyph;
        }

        public Bullets(int glyph, Infragistics.Documents.Reports.Report.Text.Style style)
            : this(BulletType.Custom, 15.0f, style)
        {
            _glyph = glyph;
        }

        /// <summary>
        /// Only style is checked for null; indent is stored as given. Decimal gets the template
        /// "{0}." and every other type gets "{0})", letters and roman numerals included. OffsetX
        /// and OffsetY start at 0.
        /// </summary>
        public Bullets(BulletType type, float indent, Infragistics.Documents.Reports.Report.Text.Style style)
        {
            if (style == null) throw new ArgumentNullException("style");
            _type = type;
            if (_type == BulletType.Decimal) _template = "{0}.";
            else _template = "{0})";
            _indent = indent;
            _style = style;
        }

        #endregion

        #region Properties

        public static Bullets Asterisk
        {
            get { return _bulletsAsterisk; }
        }

        public static Bullets BigLetters
        {
            get { return _bulletsBigLetters; }
        }

        public static Bullets BigRoman
        {
            get { return _bulletsBigRoman; }
        }

        public static Bullets Decimal
        {
            get { return _bulletsDecimal; }
        }

        public static Bullets BlackCircle
        {
            get { return _bulletsBlackCircle; }
        }

        public static Bullets BlackSquare
        {
            get { return _bulletsBlackSquare; }
        }

        public static Bullets SmallLetters
        {
            get { return _bulletsSmallLetters; }
        }

        public static Bullets SmallRoman
        {
            get { return _bulletsSmallRoman; }
        }

        public static Bullets WhiteCircle
        {
            get { return _bulletsWhiteCircle; }
        }

        public static Bullets WhiteSquare
        {
            get { return _bulletsWhiteSquare; }
        }

        public int Glyph
        {
            get { return _glyph; }
            set { _glyph = value; }
        }

        public float Indent
        {
            get { return _indent; }
            set { _indent = value; }
        }

        public float OffsetX
        {
            get { return _offsetX; }
            set { _offsetX = value; }
        }

        public float OffsetY
        {
            get { return _offsetY; }
            set { _offsetY = value; }
        }

        /// <summary>
        /// Style and Template can be replaced but never with null, which keeps the non-null state
        /// the constructor sets up.
        /// </summary>
        public Infragistics.Documents.Reports.Report.Text.Style Style
        {
            get { return _style; }
            set
            {
				if (value == null) throw new ArgumentNullException();
                _style = value;
            }
        }

        public string Template
        {
            get { return _template; }
            set
            {
				if (value == null) throw new ArgumentNullException();
                _template = value;
            }
        }

        /// <summary>
        /// Setting Type later does not change Template, which keeps the value chosen at
        /// construction.
        /// </summary>
        public BulletType Type
        {
            get { return _type; }
            set { _type = value; }
        }

		#endregion

		#region Methods

		/// <summary>
		/// Returns null for a null or unregistered name rather than throwing. Matching is
		/// case-sensitive, so "decimal" finds nothing while "Decimal" returns the shared instance.
		/// </summary>
		public static Bullets GetBullets(string name)
		{
			if (name == null) return null;
			else if (_bullets.ContainsKey(name)) return _bullets[name];
			else return null;
		}

		#endregion
    }

    #endregion
}
