using System;

namespace Infragistics.Documents.Reports.Utils {
/// <summary>
/// Definitions
/// </summary>
public static partial class Defs {

	#region Ïîëÿ äàííûõ
	/// <summary>
	/// Char 0
	/// </summary>
	public const byte Null = 0;

	/// <summary>
	/// Char 9
	/// </summary>
	public const byte Tabulation = 9;

	/// <summary>
	/// Char 10
	/// </summary>
	public const byte LineFeed = 10;

	/// <summary>
	/// Char 12
	/// </summary>
	public const byte FormFeed = 12;

	/// <summary>
	/// Char 13
	/// </summary>
	public const byte CarriageReturn = 13;

	/// <summary>
	/// Radian scale factor
	/// </summary>
	public const double RadianFactor = Math.PI / 180.0;


	/// <summary> Original Documentation </summary>
	public const float BoldFactor = 1.15f;


	/// <summary> Original Documentation </summary>
	public const float ItalicFactor = 0.35f;


	/// <summary> Original Documentation </summary>
	public static char[] Digits = new char[] {
		'0', '1', '2', '3', '4', '5', '6', '7', '8', '9'
	};


	/// <summary> Original Documentation </summary>
	public static char[] OctalDigits = new char[] {
		'0', '1', '2', '3', '4', '5', '6', '7'
	};


	/// <summary> Original Documentation </summary>
	public static char[] HexDigits = new char[] {
		'0', '1', '2', '3', '4', '5', '6', '7',
		'8', '9', 'A', 'B', 'C', 'D', 'E', 'F'
	};

	
	/// <summary> Original Documentation </summary>
	public static string[] RomanUnits = new string[] {
		"",			// Öèôðà îòñóòñòâóåò
		"i",		// 1
		"ii",		// 2
		"iii",		// 3
		"iv",		// 4
		"v",		// 5
		"vi",		// 6
		"vii",		// 7
		"viii",		// 8
		"ix"		// 9
	};


	/// <summary> Original Documentation </summary>
	public static string[] RomanTens = new string[] {
		"",			// Öèôðà îòñóòñòâóåò
		"x",		// 1
		"xx",		// 2
		"xxx",		// 3
		"xl",		// 4
		"l",		// 5
		"lx",		// 6
		"lxx",		// 7
		"lxxx",		// 8
		"xc"		// 9
	};


	/// <summary> Original Documentation </summary>
	public static string[] RomanHundreds = new string[] {
		"",			// Öèôðà îòñóòñòâóåò
		"c",		// 1
		"cc",		// 2
		"ccc",		// 3
		"cd",		// 4
		"d",		// 5
		"dc",		// 6
		"dcc",		// 7
		"dccc",		// 8
		"cm"		// 9
	};


	/// <summary> Original Documentation </summary>
	public static string[] RomanThousands = new string[] {
		"",			// Öèôðà îòñóòñòâóåò
		"m",		// 1
		"mm",		// 2
		"mmm",		// 3
		"mmmm",		// 4
		"mmmmm"		// 5
	};

	#endregion // Ïîëÿ äàííûõ
}


/// <summary>
/// Real memento
/// </summary>
internal class Marker : IMarker {

	#region Ïîëÿ äàííûõ
	private FileBuffer _fb;
	private long _position;
	private long _size;

	#endregion // Ïîëÿ äàííûõ

	#region Êîíñòðóêòîðû

	/// <summary>
	/// Original Documentation
	/// </summary>
	public Marker(FileBuffer fb, long position, long size) {
		// The stored values are only kept and returned. They are never checked against the buffer.
		_fb = fb;
		_position = position;
		_size = size;
	}

	#endregion // Êîíñòðóêòîðû 

	#region Ñâîéñòâà

	/// <summary>
	/// Original Documentation
	/// </summary>
	public FileBuffer FileBuffer {
		get { return _fb; }
	}


	/// <summary>
	/// Original Documentation
	/// </summary>
	public long Position {
		get { return _position; }
	}


	/// <summary>
	/// Original Documentation
	/// </summary>
	public long Size {
		get { return _size; }
	}

	#endregion // Ñâîéñòâà
}
}
