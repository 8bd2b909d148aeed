/*
 * Font keeps a name, a size, a style and a FontFamily as independent settable properties, and
 * nothing derives one from another. Name and FontFamily can therefore disagree. The Reports
 * namespace import supplies the NativeWindowMethods.LOGFONT type that ToLogFont takes.
 */
using System.Security;
using Infragistics.Documents.Reports;

namespace System.Drawing
{
    public class Font
    {
        private string _name;

        internal string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Size is stored as given, with no unit conversion, and SizeInPoints does not read it.
        /// </summary>
        private float _size;

        internal float Size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }

        internal float SizeInPoints
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Style is held apart from the Bold and Italic properties, which neither read nor write
        /// this field.
        /// </summary>
        private FontStyle _style;

        internal FontStyle Style
        {
            get
            {
                return _style;
            }
            set
            {
                _style = value;
            }
        }

        /// <summary>
        /// Null until assigned, because FontFamily is a class and no constructor here sets it.
        /// </summary>
        private FontFamily _fontFamily;

        internal FontFamily FontFamily
        {
            get
            {
                return _fontFamily;
            }
            set
            {
                _fontFamily = value;
            }
        }

        internal bool Bold
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        internal bool Italic
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        internal Font(FontFamily family, float emSize, FontStyle style)
        {

        }

        internal Font(string family, float emSize, FontStyle style)
        {

        }

		/// <summary>
		/// SecuritySafeCritical lets security-transparent code call this method under the
		/// platform's transparency model.
		/// </summary>
		[SecuritySafeCritical]
        internal void ToLogFont(NativeWindowMethods.LOGFONT logFont)
        {
            throw new NotImplementedException();
        }

        internal IntPtr ToHfont()
        {
            throw new NotImplementedException();
        }
    }
}
