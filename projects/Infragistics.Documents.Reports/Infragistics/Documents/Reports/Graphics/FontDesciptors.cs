using System;
using System.IO;
using System.Drawing;
using System.Drawing.Text;
using System.ComponentModel;

using Infragistics.Documents.Reports.TTF;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Graphics
{
	/// <summary>
	/// Represents preferences for a font.
	/// </summary>
	public class FontPreferences : SealableBase
	{
		private string _location;
		/// <summary>
		/// Only this flag starts true; Embed and Subset start false until a data-loading
		/// constructor turns them on.
		/// </summary>
		private bool _enableCIDFontRendering = true;
		private bool _embed;
		private bool _subset;

		/// <summary>
		/// Gets or sets a value indicating whether the font containing doubled-byte characters should be rendered as a CID font.
		/// </summary>
		public bool EnableCIDFontRendering
		{
			get { return _enableCIDFontRendering; }
			set
			{
				VerifyNotSealed(this);
				_enableCIDFontRendering = value;
			}
		}

		/// <summary>
		/// Determines whether a font must be embedded into a document or referenced by an URL outside a document.
		/// </summary>
		public bool Embed
		{
			get { return _embed; }
			set 
			{
				VerifyNotSealed(this);
				_embed = value; 
			}
		}

		/// <summary>
		/// Specifies URL for the font if the <see cref="Embed"/> property is set to false.
		/// </summary>
		public string Location
		{
			get { return _location; }
			set 
			{
				VerifyNotSealed(this);
				_location = value; 
			}
		}

		/// <summary>
		/// Determines whether a font embedding mechanism allow text-only subsets to be created.
		/// </summary>
		public bool Subset
		{
			get { return _subset; }
			set 
			{
				VerifyNotSealed(this);
				_subset = value; 
			}
		}
	}

	/// <summary>
	/// Class used to specify a font.
	/// </summary>
	public class Font : SealableBase
	{
		private string _name;
		private float _size;
		private FontStyle _style;
		private byte[] _data;
		private FontPreferences _preferences;
		private PrivateFontCollection _pfc;
		private WeakReference _nativeFont;

		/// <summary>
		/// Initializes a new <see cref="Font"/> instance.
		/// </summary>
		/// <param name="name">The name of the font family.</param>
		/// <param name="size">The font em size in points.</param>
		public Font(string name, float size)
			: this(name, size, FontStyle.Regular)
		{
		}

		/// <summary>
		/// Initializes a new <see cref="Font"/> instance.
		/// </summary>
		/// <param name="name">The name of the font family.</param>
		/// <param name="size">The font em size in points.</param>
		/// <param name="style">The font style.</param>
		public Font(string name, float size, FontStyle style)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			if (size <= 0.0f)
				throw new ArgumentOutOfRangeException("size", "(0.0, ...]");
			_name = name;
			_size = size;
			_style = style;
			_preferences = new FontPreferences();
		}

		/// <summary>
		/// Initializes a new <see cref="Font"/> instance.
		/// </summary>
		/// <param name="name">The name of the font family.</param>
		/// <param name="size">The font em size in points.</param>
		/// <param name="source">URL or filename of the font.</param>
		public Font(string name, float size, string source)
			: this(name, size, FontStyle.Regular, source)
		{
		}

		/// <summary>
		/// Initializes a new <see cref="Font"/> instance.
		/// </summary>
		/// <param name="name">The name of the font family.</param>
		/// <param name="size">The font em size in points.</param>
		/// <param name="style">The font style.</param>
		/// <param name="source">URL or filename of the font.</param>
		public Font(string name, float size, FontStyle style, string source)
			: this(name, size, style)
		{
			if (source == null)
				throw new ArgumentNullException("source");

			// Only these two prefixes are treated as web sources; any other string, including
			// relative paths, goes to the file system.
			if (source.StartsWith("http://") || source.StartsWith("https://"))
			{
				CachingWebClient webClient = new CachingWebClient();
				this._data = webClient.DownloadData(source);
			} 
			else
			{
				FileStream fileStream = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.Read);
				// The cast to int limits the buffer to files under 2 GB; a longer length wraps and
				// the array allocation fails.
				int length = (int) fileStream.Length;
				this._data = new byte[length];
				// A single Read call is trusted to fill the whole buffer; the count it returns is
				// not checked.
				fileStream.Read(this._data, 0, length);
				fileStream.Close();
			}
			// These setters run before anything seals the preferences, which is why they do not
			// throw here.
			this._preferences.Location = source;
			this._preferences.Embed = true;
			this._preferences.Subset = true;
			this._preferences.EnableCIDFontRendering = true;
		}

		/// <summary>
		/// Initializes a new <see cref="Font"/> instance.
		/// </summary>
		/// <param name="name">The name of the font family.</param>
		/// <param name="size">The font em size in points.</param>
		/// <param name="stream">Stream containing font data.</param>
		public Font(string name, float size, Stream stream)
			: this(name, size, FontStyle.Regular, stream)
		{
		}

		/// <summary>
		/// Initializes a new <see cref="Font"/> instance.
		/// </summary>
		/// <param name="name">The name of the font family.</param>
		/// <param name="size">The font em size in points.</param>
		/// <param name="style">The font style.</param>
		/// <param name="stream">Stream containing font data.</param>
		public Font(string name, float size, FontStyle style, Stream stream) : this(name, size, style)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
			// Needs a seekable stream, since Length and Position are used; the stream is rewound
			// to the start but left open for the caller.
			int length = (int) stream.Length;
			_data = new byte[length];
			stream.Position = 0;
			stream.Read(_data, 0, length);
			_preferences.Embed = true;
			_preferences.Subset = true;
			_preferences.EnableCIDFontRendering = true;
		}

		/// <summary>
		/// Initializes a new <see cref="Font"/> instance.
		/// </summary>
		/// <param name="name">The name of the font family.</param>
		/// <param name="size">The font em size in points.</param>
		/// <param name="data">Array containing font data.</param>
		public Font(string name, float size, byte[] data)
			: this(name, size, FontStyle.Regular, data)
		{
		}

		/// <summary>
		/// Initializes a new <see cref="Font"/> instance.
		/// </summary>
		/// <param name="name">The name of the font family.</param>
		/// <param name="size">The font em size in points.</param>
		/// <param name="style">The font style.</param>
		/// <param name="data">Array containing font data.</param>
		public Font(string name, float size, FontStyle style, byte[] data) : this(name, size, style)
		{
			if (data == null)
				throw new ArgumentNullException("data");
			// The caller's array is kept, not copied, so later edits to it change this font's
			// data.
			_data = data;
			_preferences.Embed = true;
			_preferences.Subset = true;
			_preferences.EnableCIDFontRendering = true;
		}

		/// <summary>
		/// Initializes a new <see cref="Font"/> instance.
		/// </summary>
		/// <param name="font">The font to create a copy for.</param>
		public Font(System.Drawing.Font font)
		{
			if (font == null)
				throw new ArgumentNullException("font");
			// Only bold, italic, strikeout and underline are carried over from the native style;
			// no font data is loaded, so ToNative later builds by name.
			_name = font.Name;
			_size = font.Size;
			_style = FontStyle.Regular;
			System.Drawing.FontStyle fs = font.Style;
			if ((fs & System.Drawing.FontStyle.Bold) == System.Drawing.FontStyle.Bold)
				_style |= FontStyle.Bold;
			if ((fs & System.Drawing.FontStyle.Italic) == System.Drawing.FontStyle.Italic)
				_style |= FontStyle.Italic;
			if ((fs & System.Drawing.FontStyle.Strikeout) == System.Drawing.FontStyle.Strikeout)
			{
				_style |= FontStyle.Strikeout;
				// _nativeFont is still null here, so these resets have no effect in this
				// constructor.
				_nativeFont = null;
			}
			if ((fs & System.Drawing.FontStyle.Underline) == System.Drawing.FontStyle.Underline)
			{
				_style |= FontStyle.Underline;
				_nativeFont = null;
			}
			_preferences = new FontPreferences();
		}

		/// <summary>
		/// Gets or sets a value indicating whether text is bold.
		/// </summary>
		public bool Bold
		{
			get
			{
				if ((_style & FontStyle.Bold) == FontStyle.Bold)
					return true;
				return false;
			}
			set
			{
				VerifyNotSealed(this);
				if (value)
					_style |= FontStyle.Bold;
				else
					_style &= ~FontStyle.Bold;
				// Each style, name or size change drops the cached native font so ToNative
				// rebuilds it with the new values.
				_nativeFont = null;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether if text is double strikeed out.
		/// </summary>
		public bool DoubleStrikeout
		{
			get
			{
				if ((_style & FontStyle.DoubleStrikeout) == FontStyle.DoubleStrikeout)
					return true;
				return false;
			}
			set
			{
				VerifyNotSealed(this);
				if (value)
					_style |= FontStyle.DoubleStrikeout;
				else
					_style &= ~FontStyle.DoubleStrikeout;
				_nativeFont = null;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether text is double underlined.
		/// </summary>
		public bool DoubleUnderline
		{
			get
			{
				if ((_style & FontStyle.DoubleUnderline) == FontStyle.DoubleUnderline)
					return true;
				return false;
			}
			set
			{
				VerifyNotSealed(this);
				if (value)
					_style |= FontStyle.DoubleUnderline;
				else
					_style &= ~FontStyle.DoubleUnderline;
				_nativeFont = null;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether text is italic.
		/// </summary>
		public bool Italic
		{
			get
			{
				if ((_style & FontStyle.Italic) == FontStyle.Italic)
					return true;
				return false;
			}
			set
			{
				VerifyNotSealed(this);
				if (value)
					_style |= FontStyle.Italic;
				else
					_style &= ~FontStyle.Italic;
				_nativeFont = null;
			}
		}

		/// <summary>
		/// Gets or sets the string representation of the name of the font family.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set 
			{
				VerifyNotSealed(this);
				if (value == null)
					throw new ArgumentNullException();
				_name = value;
				_nativeFont = null;
			}
		}

		/// <summary>
		/// Gets or sets preferences for the font.
		/// </summary>
		public FontPreferences Preferences
		{
			get { return _preferences; }
			// Replacing preferences here skips the sealed check, and Seal only seals whatever
			// instance is held at that moment.
			internal set { _preferences = value; }
		}

		/// <summary>
		/// Gets or sets the size in points of the font.
		/// </summary>
		public float Size
		{
			get { return _size; }
			set
			{
				VerifyNotSealed(this);
				if (value <= 0.0f)
					throw new ArgumentOutOfRangeException(null, "(0.0, ...]");
				_size = value;
				_nativeFont = null;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether text is struck out.
		/// </summary>
		public bool Strikeout
		{
			get
			{
				if ((_style & FontStyle.Strikeout) == FontStyle.Strikeout)
					return true;
				return false;
			}
			set
			{
				VerifyNotSealed(this);
				if (value)
					_style |= FontStyle.Strikeout;
				else
					_style &= ~FontStyle.Strikeout;
				_nativeFont = null;
			}
		}

		/// <summary>
		/// Gets or sets the style information for the font.
		/// </summary>
		public FontStyle Style
		{
			get { return _style; }
			set 
			{
				VerifyNotSealed(this);
				_style = value;
				_nativeFont = null;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether text is underlined.
		/// </summary>
		public bool Underline
		{
			get
			{
				if ((_style & FontStyle.Underline) == FontStyle.Underline)
					return true;
				return false;
			}
			set
			{
				VerifyNotSealed(this);
				if (value)
					_style |= FontStyle.Underline;
				else
					_style &= ~FontStyle.Underline;
				_nativeFont = null;
			}
		}

		/// <summary>
		/// Create a new <see cref="Font"/> instance that is an copy of the current <see cref="Font"/> instance.
		/// </summary>
		/// <returns>A <see cref="Font"/> instance that is an exact copy of the original.</returns>
		public Font Clone()
		{
			// Name, size, style, font data and preference values are copied; the clone is not sealed.
			Font clone = new Font(Name, Size, Style);
			clone._data = _data;
			clone._preferences.Location = _preferences.Location;
			clone._preferences.Embed = _preferences.Embed;
			clone._preferences.Subset = _preferences.Subset;
			clone._preferences.EnableCIDFontRendering = _preferences.EnableCIDFontRendering;
			return clone;
		}

		/// <summary>
		/// Generates a hash table key for the text font.
		/// </summary>
		/// <returns>A <see cref="FontHashKey"/> key.</returns>
		public FontHashKey GetHashKey()
		{
			return new FontHashKey(_name, _size, _style);
		}

		internal ShortFontHashKey GetShortHashKey()
		{
			return new ShortFontHashKey(_name, _style);
		}

		internal Font Resize(float size)
		{
			// A non-positive size becomes 1 point rather than throwing, since the constructors
			// reject size <= 0.
			if (size <= 0.0f)
				size = 1.0f;
			// The copy keeps the font data and preference values, as Clone does.
			Font font = Clone();
			font.Size = size;
			return font;
		}

		/// <summary>
		/// Creates a native <see cref="System.Drawing.Font"/> instance 
		/// from the current <see cref="Font"/> instance.
		/// </summary>
		/// <returns>A <see cref="System.Drawing.Font"/> instance.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.Security.SecuritySafeCritical]
		public System.Drawing.Font ToNative()
		{
			try
			{
				// Creating a font from memory needs unmanaged-code permission; when the assert is
				// refused, the fallback builds a font by name only and ignores _data.
				new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode).Assert();
				return this.ToNativeUnsafe();
			}
			catch (System.Security.SecurityException)
			{
				// Native styles here cover only bold and italic; strikeout, underline and the
				// double variants are left out in both paths.
				System.Drawing.FontStyle baseStyle = System.Drawing.FontStyle.Regular;
				if ((_style & FontStyle.Bold) == FontStyle.Bold)
					baseStyle |= System.Drawing.FontStyle.Bold;
				if ((_style & FontStyle.Italic) == FontStyle.Italic)
					baseStyle |= System.Drawing.FontStyle.Italic;
				return new System.Drawing.Font(_name, _size, baseStyle);
			}
		}

		[System.Security.SecurityCritical]
		private System.Drawing.Font ToNativeUnsafe()
		{
			// The cache is weak, so a collected font is rebuilt on demand and the next call makes
			// a new PrivateFontCollection.
			object target = Utilities.GetWeakReferenceTarget(_nativeFont);

			if (target != null)
				return (System.Drawing.Font)target;

			System.Drawing.FontStyle baseStyle = System.Drawing.FontStyle.Regular;
			if ((_style & FontStyle.Bold) == FontStyle.Bold)
				baseStyle |= System.Drawing.FontStyle.Bold;
			if ((_style & FontStyle.Italic) == FontStyle.Italic)
				baseStyle |= System.Drawing.FontStyle.Italic;

			System.Drawing.Font nativeFont;
			if (this._data != null)
			{
				int fontLength = this._data.Length;
				System.IntPtr fontPtr = MarshalProxy.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(byte)) * fontLength);
				System.Runtime.InteropServices.Marshal.Copy(this._data, 0, fontPtr, fontLength);

				this._pfc = new PrivateFontCollection();
				// Families[0] assumes the data holds at least one family; empty or invalid data
				// fails here or in AddMemoryFont.
				this._pfc.AddMemoryFont(fontPtr, fontLength);
				// The buffer is freed right after AddMemoryFont, before the Font is created from
				// the collection.
				MarshalProxy.FreeHGlobal(fontPtr);
					
				nativeFont = new System.Drawing.Font(this._pfc.Families[0], this._size, baseStyle);
			}
			else
			{
				nativeFont = new System.Drawing.Font(_name, _size, baseStyle);
			}
			// _pfc is a strong field so the private collection stays alive while the native font
			// made from it is in use.
			_nativeFont = new WeakReference(nativeFont);
			return nativeFont;
		}

		internal byte[] Data
		{
			get { return this._data; }
		}

		internal MemoryStream ToStream()
		{
			if(_data != null)
			{
				return new MemoryStream(_data);
			}
			else
			{
				// With no raw data, the bytes come from the native font, which needs the
				// permission path in ToNative.
				return TTF.Font.GetData(ToNative());
			}
		}

		/// <summary>
		/// Prevents font from being further modified. If an object is sealded, then any attempt to write will be resulted in exception.
		/// </summary>
		public override void Seal()
		{
			base.Seal();

			// Preferences are sealed with the font so no preference can be changed through a
			// sealed font.
			if (this.Preferences != null)
				this.Preferences.Seal();
		}
                
		/// <summary>
		/// Reports unsealed only when preferences exist and are not sealed; null preferences count
		/// as sealed.
		/// </summary>
		internal override bool VerifyMembersSealed()
		{
			if (this.Preferences != null && !this.Preferences.IsSealed)
				return false;
			else
				return true;
		}
	}

	/// <summary>
	/// Specifies the key of a <see cref="Font"/> object.
	/// </summary>
	public class FontHashKey
	{
		private string _name;
		private float _size;
		private FontStyle _style;

		/// <summary>
		/// Initializes a new <see cref="FontHashKey"/> instance.
		/// </summary>
		/// <param name="name">Font name.</param>
		/// <param name="size">Font size in points.</param>
		/// <param name="style">Font style.</param>
		public FontHashKey(string name, float size, FontStyle style)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			if (size <= 0.0f)
				throw new ArgumentOutOfRangeException("size", "(0.0, ...]");
			_name = name;
			_size = size;
			_style = style;
		}

		/// <summary>
		/// Gets font name.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets font size in points.
		/// </summary>
		public float Size
		{
			get { return _size; }
		}

		/// <summary>
		/// Gets font style.
		/// </summary>
		public FontStyle Style
		{
			get {  return _style; }
		}

		/// <summary>
		/// Indicates whether this instance of <see cref="FontHashKey"/> is equal to another <see cref="FontHashKey"/> instance.
		/// </summary>
		/// <param name="key">A <see cref="FontHashKey"/> instance to compare with.</param>
		/// <returns>True if the specified <see cref="FontHashKey"/> is equal to the current <see cref="FontHashKey"/> instance; otherwise, false.</returns>
		public override bool Equals(object key)
		{
			if (key == null)
				return false;
			if (key == this)
				return true;
			if (key is FontHashKey)
			{
				FontHashKey fkey = (FontHashKey) key;
				// Sizes are compared for exact float equality, so 10 and 10.0001 give different
				// keys.
				if (_name == fkey.Name && _size == fkey.Size && _style == fkey.Style)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns a hash code for this <see cref="FontHashKey"/>.
		/// </summary>
		/// <returns>A hash code for this <see cref="FontHashKey"/>, suitable for use in hashing algorithms and data structures like a hash table.</returns>
		public override int GetHashCode()
		{
			 // XOR makes the hash cheap but lets values cancel; equal keys still hash the same,
			 // which is what hash tables need.
			 return _name.GetHashCode() ^ _size.GetHashCode() ^ _style.GetHashCode();
		}
	}

	/// <summary>
	/// Like FontHashKey but without size, so every size of one name and style maps to the same key.
	/// </summary>
	internal class ShortFontHashKey
	{
		private string _name;
		private FontStyle _style;

		public ShortFontHashKey(string name, FontStyle style)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			_name = name;
			_style = style;
		}

		public string Name
		{
			get { return _name; }
		}

		public FontStyle Style
		{
			get { return _style; }
		}

		public override bool Equals(object key)
		{
			if (key == null)
				return false;
			if (key == this)
				return true;
			if (key is ShortFontHashKey)
			{
				ShortFontHashKey fkey = (ShortFontHashKey) key;
				if (_name == fkey.Name && _style == fkey.Style)
					return true;
			}
			return false;
		}

		public override int GetHashCode()
		{
			return _name.GetHashCode() ^ _style.GetHashCode();
		}
	}

}
