using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Utils {
/// <summary>
/// Definitions used by the PDF writer and the TrueType reader: PDF syntax bytes, table tags and
/// glyph names.
/// </summary>
public static partial class Defs {

	/// <summary>
	/// The backslash that escapes a byte in a PDF literal string.
	/// </summary>
	public const byte Escape = 92;

	/// <summary>
	/// The generation number of the free head of the cross-reference table.
	/// </summary>
	public const int DeleteGenerationId = 65535;

	public const uint TagCMap = 0x636D6170; // "cmap"
	public const uint TagCVT = 0x63767420; // "cvt "
	public const uint TagFPGM = 0x6670676D; // "fpgm"
	public const uint TagGlyf = 0x676C7966; // "glyf"
	public const uint TagHHea = 0x68686561; // "hhea"
	public const uint TagHMtx = 0x686D7478; // "hmtx"
	public const uint TagHead = 0x68656164; // "head"
	public const uint TagLoca = 0x6C6F6361; // "loca"
	public const uint TagMaxP = 0x6D617870; // "maxp"
	public const uint TagName = 0x6E616D65; // "name"
	public const uint TagOS2 = 0x4F532F32; // "OS/2"
	public const uint TagPost = 0x706F7374; // "post"
	public const uint TagPrep = 0x70726570; // "prep"
	public const uint TagTTC = 0x74746366; // "ttcf"

	/// <summary>
	/// entrySelector of a font directory with the given number of tables: the largest power of two
	/// that does not exceed it, as an exponent.
	/// </summary>
	public static readonly int[] EntrySelector = BuildEntrySelector(64);

	static int[] BuildEntrySelector(int count) {
		int[] values = new int[count];
		for (int n = 2; n < count; n++)
			values[n] = values[n / 2] + 1;
		return values;
	}

	/// <summary>
	/// Adobe glyph names of the printable Latin-1 characters; other characters are named uXXXX.
	/// </summary>
	public static readonly Dictionary<char, string> AGLNames = BuildAGLNames(
		"space exclam quotedbl numbersign dollar percent ampersand quotesingle parenleft parenright asterisk plus comma hyphen period slash zero one two three four five six seven eight nine colon semicolon less equal greater question at A B C D E F G H I J K L M N O P Q R S T U V W X Y Z bracketleft backslash bracketright asciicircum underscore grave a b c d e f g h i j k l m n o p q r s t u v w x y z braceleft bar braceright asciitilde space exclamdown cent sterling currency yen brokenbar section dieresis copyright ordfeminine guillemotleft logicalnot hyphen registered macron degree plusminus twosuperior threesuperior acute mu paragraph periodcentered cedilla onesuperior ordmasculine guillemotright onequarter onehalf threequarters questiondown Agrave Aacute Acircumflex Atilde Adieresis Aring AE Ccedilla Egrave Eacute Ecircumflex Edieresis Igrave Iacute Icircumflex Idieresis Eth Ntilde Ograve Oacute Ocircumflex Otilde Odieresis multiply Oslash Ugrave Uacute Ucircumflex Udieresis Yacute Thorn germandbls agrave aacute acircumflex atilde adieresis aring ae ccedilla egrave eacute ecircumflex edieresis igrave iacute icircumflex idieresis eth ntilde ograve oacute ocircumflex otilde odieresis divide oslash ugrave uacute ucircumflex udieresis yacute thorn ydieresis");

	static Dictionary<char, string> BuildAGLNames(string names) {
		string[] list = names.Split(' ');
		Dictionary<char, string> result = new Dictionary<char, string>(list.Length);
		for (int i = 0; i < list.Length; i++)
			result.Add((char)(i < 95 ? 32 + i : 160 + i - 95), list[i]);
		return result;
	}
}
}
