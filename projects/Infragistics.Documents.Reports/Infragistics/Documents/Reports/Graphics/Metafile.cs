using System;
using System.IO;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Graphics {
/// <summary>
/// Metafile preferences
/// </summary>
public class MetafilePreferences {

	#region Ïîëÿ äàííûõ
	private string _location;

	private bool _embed;

	#endregion // Ïîëÿ äàííûõ

	#region Âíóòðåííèå ìåòîäû

	/// <summary> Default constructor </summary>
	public MetafilePreferences() { }

	#endregion // Âíóòðåííèå ìåòîäû

	#region Ñâîéñòâà

	/// <summary>
	/// Original Documentation
	/// </summary>
	public bool Embed {
		get {
			return _embed;
		}
		set {
			_embed = value;
		}
	}


	/// <summary>
	/// Original Documentation
	/// </summary>
	public string Location {
		get {
			return _location;
		}
		set {
			_location = value;
		}
	}

	#endregion // Ñâîéñòâà
}


/// <summary>
/// Metafile - silverlight version
/// </summary>
public class Metafile {

	#region Ïîëÿ äàííûõ
	/// <summary> Metafile data </summary>
	[CLSCompliantAttribute(false)]
	protected MemoryStream _stream;

	/// <summary> Metafile preferences </summary>
	[CLSCompliantAttribute(false)]
	protected MetafilePreferences _preferences;
	#endregion // Ïîëÿ äàííûõ
    
    #region Âíóòðåííèå ìåòîäû

    /// <summary>
    /// Constructor for derived classes
    /// </summary>
    protected Metafile() { }

	#endregion // Âíóòðåííèå ìåòîäû 

	#region Êîíñòðóêòîðû
	/// <summary>
	/// Creates a metafile from a file path or a URL
	/// </summary>
	/// <param name="source"></param>
	/// <returns></returns>
	public Metafile(string source) {
		if (source == null)
			throw new ArgumentNullException("source");

	    byte[] bytes;
	    if (source.StartsWith("http://") || source.StartsWith("https://")) {
	        var wc = new CachingWebClient();
	        bytes = wc.DownloadData(source);
	    } else {
	        var fs = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.Read);
	        // The whole file is read in a single Read call, and the length is cast to int, which
	        // limits it to 2 GB.
	        var size = (int)fs.Length;
	        bytes = new byte[size];
	        fs.Read(bytes, 0, size);
	        fs.Close();
	    }
		// The bytes are kept as they are because playback is not possible here. They are only
		// passed on through ToStream.
		_stream = new MemoryStream(bytes);
        _preferences = new MetafilePreferences();
		_preferences.Location = source;
	}


	/// <summary>
	/// Creates an embedded metafile from a stream
	/// </summary>
	/// <param name="stream"></param>
	/// <returns></returns>
	public Metafile(Stream stream) {
		if (stream == null)
			throw new ArgumentNullException("stream");

		// The stream must be seekable, because Length is read and Position is reset to 0. Any
		// earlier position is ignored.
		int size = (int)stream.Length;
		var bytes = new byte[size];
		stream.Position = 0;
		stream.Read(bytes, 0, size);
		_stream = new MemoryStream(bytes);
		_preferences = new MetafilePreferences();
		// Data from a stream has no location, so it can only be embedded.
		_preferences.Embed = true;
	}
	#endregion // Êîíñòðóêòîðû

	#region Ñâîéñòâà
	/// <summary>
	/// Metafile preferences
	/// </summary>
	public MetafilePreferences Preferences {
		get { return _preferences; }
	}
	#endregion // Ñâîéñòâà

    #region Âíóòðåííèå ìåòîäû
    /// <summary> Original Documentation </summary>
	internal MemoryStream ToStream() {
		// The same MemoryStream is returned on every call, so position changes made by one caller
		// affect all others.
		return _stream;
	}
    #endregion // Âíóòðåííèå ìåòîäû

    #region Ìåòîäû 
	/// <summary>
	/// Original Documentation
	/// </summary>
	/// <returns></returns>
	public Size GetSize() {
		// Always throws in this edition, so callers must not need the size of a metafile.
		throw new NotSupportedException("Silverlight does not support metafiles");
	}


	/// <summary>
	/// Original Documentation
	/// </summary>
	/// <param name="graphics"></param>
	/// <param name="x"></param>
	/// <param name="y"></param>
	/// <param name="scale"></param>
	public void Playback(IGraphics graphics, float x, float y, float scale) {
		Playback(graphics, x, y, scale, null);
	}


	/// <summary> Original Documentation </summary>
	public void Playback(IGraphics graphics, float x, float y,
		float scale, IFontMapper fontMapper) {
			// Always throws, whatever arguments are given.
			throw new NotSupportedException("Silverlight does not support Metafiles");
	}
	#endregion // Ìåòîäû
}
}
