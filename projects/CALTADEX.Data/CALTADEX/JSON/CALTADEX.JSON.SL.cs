/*
 * Reads and writes JSON text by hand. JSONReader walks one string with a single cursor, Pos, that
 * every method advances, so callers must read in document order. For an object, call FindObject,
 * then GetNextKey for each key followed by a typed getter or SkipValue, until GetNextKey returns
 * null at the closing brace. For an array, call FindArray and FindFirstArrayValue, then read
 * values separated by FindNextArrayValue calls. JSONWriter appends to a StringBuilder and keeps a
 * stack of first-item flags, so commas fall between keys or elements but never before the first.
 */
using System;
using System.Collections.Generic;

namespace CALTADEX.JSON;

public class JSONReader
{
	private const string Header = "Content-Type: text/plain; charset=UTF-8\r\n\r\n";
	/// <summary>
	/// Text and Len are fixed at construction, and Pos starts at 0 and only moves forward.
	/// </summary>
	private string Text;
	private int Len;
	private int Pos;

	public JSONReader(string Input)
	{
		Text = Input;
		Len = Text.Length;
	}

	public void SkipHeader()
	{
		// Only the leading word is checked, and any text starting with it is assumed to carry
		// exactly this header. Pos is increased rather than set, so this belongs before any other
		// read.
		if(Text.StartsWith("Content"))
		{
			Pos += Header.Length;
		}
	}

	public bool FindObject()
	{
		// Any characters before the next '{' are skipped. Pos ends just after the brace, or at Len
		// with false if there is none.
		while(Pos < Len)
		{
			if(Text[Pos] == '{')
			{
				Pos++;
				return true;
			}
			Pos++;
		}
		return false;
	}

	/// <summary>
	/// Найти и вернуть первое имя ключа
	/// </summary>
	public string GetNextKey()
	{
		// The scan stops at either '}', which is consumed and returns null, or an opening quote.
		// Commas between pairs are skipped as ordinary characters. The key runs to the next quote,
		// with no escape handling, and Pos is left just after the following ':'. For example, at
		// ,"id": 5 this returns id with Pos on the space before 5.
		while(Pos < Len)
		{
			char Ch = Text[Pos];
			if(Ch == '}')
			{
				Pos++;
				return null;
			}
			if(Ch == '"')
			{
				Pos++;
				int Start = Pos;
				while(Pos < Len)
				{
					if(Text[Pos] == '"')
					{
						int Fin = Pos;
						while(Pos < Len)
						{
							if(Text[Pos] == ':')
							{
								Pos++;
								break;
							}
							Pos++;
						}
						return Text.Substring(Start, Fin - Start);
					}
					Pos++;
				}
			}
			Pos++;
		}
		return null;
	}

	public void SkipValue()
	{
		// Dispatch is on the first non-space character: strings, objects and arrays are consumed
		// whole, and anything else is read as a literal. Only ' ' counts as whitespace here.
		while(Pos < Len)
		{
			char Cur = Text[Pos];
			switch(Cur)
			{
				case '"': 
					GetString();
					return;
	
				case ' ': 
					Pos++;
					continue;
	
				case '{': 
					SkipObject();
					return;
	
				case '[': 
					SkipArray();
					return;
	
				default:
					GetLiteral();
					return;
			}
		}
	}

	private void SkipObject()
	{
		// Pos is on the '{', so FindObject steps past it. Each value is skipped recursively, and
		// GetNextKey consumes the closing brace.
		FindObject();
		string Key;
		while((Key = GetNextKey()) != null)
		{
			SkipValue();
		}
	}

	private void SkipArray()
	{
		FindArray();
		if(FindFirstArrayValue())
		{
			do
			{
				SkipValue();
			}
			while(FindNextArrayValue());
		}
	}

	public bool FindArray()
	{
		while(Pos < Len)
		{
			if(Text[Pos] == '[')
			{
				Pos++;
				return true;
			}
			Pos++;
		}
		return false;
	}

	/// <returns>элемент есть</returns>
	public bool FindFirstArrayValue()
	{
		// Call this right after '['. It skips spaces and returns true with Pos on the first value,
		// or consumes ']' and returns false for an empty array.
		while(Pos < Len)
		{
			char Cur = Text[Pos];
			if(Cur == ']')
			{
				Pos++;
				return false;
			}
			if(Cur != ' ')
			{
				return true;
			}
			Pos++;
		}
		return false;
	}

	/// <returns>элемент есть</returns>
	public bool FindNextArrayValue()
	{
		// After a value, everything up to the next ',' or ']' is skipped. A comma is consumed with
		// true returned, and a ']' is consumed with false.
		while(Pos < Len)
		{
			char Cur = Text[Pos];
			if(Cur == ']')
			{
				Pos++;
				return false;
			}
			if(Cur == ',')
			{
				Pos++;
				return true;
			}
			Pos++;
		}
		return false;
	}

	public void FindOpenQuote()
	{
		while(Pos < Len)
		{
			if(Text[Pos] == '"')
			{
				Pos++;
				return;
			}
			Pos++;
		}
	}

	public void SkipCurrentObject()
	{
		// Moves past the next '}' without tracking nesting, so it only closes the current object
		// when no nested object or brace inside a string lies ahead.
		while(Pos < Len)
		{
			if(Text[Pos] == '}')
			{
				Pos++;
				return;
			}
			Pos++;
		}
	}

	public string GetString()
	{
		// On the fast path, text with no backslash is returned as a plain substring. At the first
		// backslash Pos rewinds to the string start and the text is decoded character by
		// character.
		FindOpenQuote();
		int Bgn = Pos;
		while(Pos < Len)
		{
			char Cur = Text[Pos];
			if(Cur == '"')
			{
				int Fin = Pos;
				Pos++;
				return Text.Substring(Bgn, Fin - Bgn);
			}
			if(Cur == '\\')
			{
				Pos = Bgn;
				break;
			}
			Pos++;
		}
		System.Text.StringBuilder StringBuilder = new();
		while(Pos < Len)
		{
			char Cur = Text[Pos];
			if(Cur == '"')
			{
				Pos++;
				return StringBuilder.ToString();
			}
			if(Cur == '\\')
			{
				Pos++;
				Cur = Text[Pos];
				switch(Cur)
				{
					case 'u':
						StringBuilder.Append((char)int.Parse(Text.Substring(Pos + 1, 4), System.Globalization.NumberStyles.AllowHexSpecifier));
						Pos += 4;
						break;
					case 't': StringBuilder.Append('\t'); break;
					case 'b': StringBuilder.Append('\b'); break;
					case 'n': StringBuilder.Append('\n'); break;
					case 'f': StringBuilder.Append('\f'); break;
					case 'r': StringBuilder.Append('\r'); break;
					case '"': StringBuilder.Append('\"'); break;
					case '\\': StringBuilder.Append('\\'); break;
					default: throw new Exception("Unknown escape character");
				}
			}
			else
			{
				StringBuilder.Append(Cur);
			}
			Pos++;
		}
		// This is reached only when the closing quote is missing, and it returns what was decoded
		// so far.
		return StringBuilder.ToString();
	}

	public string GetUnescapedString()
	{
		// Returns the raw text between quotes with backslashes left as they are, or null when no
		// closing quote follows. The GUID, date, time-span and byte getters use it.
		FindOpenQuote();
		int Bgn = Pos;
		while(Pos < Len)
		{
			if(Text[Pos] == '"')
			{
				int Fin = Pos;
				Pos++;
				return Text.Substring(Bgn, Fin - Bgn);
			}
			Pos++;
		}
		return null;
	}

	public string GetLiteral()
	{
		// Leading spaces are skipped. The literal ends before ',', ']', '}' or a space, and Pos
		// stays on that delimiter for the next key or array step. If the text ends first the
		// result is null, and the numeric and bool parsers then throw.
		while(Pos < Len)
		{
			if(Text[Pos] != ' ') break;
			Pos++;
		}
		int Start = Pos;
		while(Pos < Len)
		{
			switch(Text[Pos])
			{
				case ',':
				case ']':
				case '}':
				case ' ':
					int Fin = Pos;
					return Text.Substring(Start, Fin - Start);
				default:
					Pos++;
					break;
			}
		}
		return null;
	}

	public int GetInteger()
	{
		string Literal = GetLiteral();
		return int.Parse(Literal, System.Globalization.CultureInfo.InvariantCulture);
	}

	public long GetLong()
	{
		string Literal = GetLiteral();
		return long.Parse(Literal, System.Globalization.CultureInfo.InvariantCulture);
	}

	public double GetDouble()
	{
		string Literal = GetLiteral();
		return double.Parse(Literal, System.Globalization.CultureInfo.InvariantCulture);
	}

	public decimal GetDecimal()
	{
		string Literal = GetLiteral();
		return decimal.Parse(Literal, System.Globalization.CultureInfo.InvariantCulture);
	}

	public Guid GetGuid()
	{
		string GuidText = GetUnescapedString();
		return Guid.Parse(GuidText);
	}

	/// <summary>
	///  дд.мм.гггг чч:мм:сс
	/// 01234567890123456789
	/// </summary>
	public DateTime GetDateTime()
	{
		string T = GetUnescapedString();
		try
		{
			// Starting from DateTime.MinValue, the code adds year-1, month-1 and day-1, then the
			// time parts, so an out-of-range day rolls into the next month. Null or short text
			// ends in the catch, which returns MinValue instead of throwing.
			DateTime Result = DateTime.MinValue;
			Result = Result.AddYears(int.Parse(T.Substring(6, 4)) - 1);
			Result = Result.AddMonths(int.Parse(T.Substring(3, 2)) - 1);
			Result = Result.AddDays(int.Parse(T.Substring(0, 2)) - 1);
	
			Result = Result.AddHours(int.Parse(T.Substring(11, 2)));
			Result = Result.AddMinutes(int.Parse(T.Substring(14, 2)));
			Result = Result.AddSeconds(int.Parse(T.Substring(17, 2)));
	
			return Result;
		}
		catch(Exception)
		{
			return DateTime.MinValue;
		}
	}

	public TimeSpan GetTimeSpan()
	{
		string T = GetUnescapedString();
		// Reads the constant format that WriteTimeSpan produces, such as 1.02:03:04.
		return TimeSpan.Parse(T, System.Globalization.CultureInfo.InvariantCulture);
	}

	public bool GetBool()
	{
		string Literal = GetLiteral();
		// bool.Parse ignores case, so both the writer's True and a lowercase true are accepted.
		return bool.Parse(Literal);
	}

	public byte[] GetBytes()
	{
		string D = GetUnescapedString();
		return Convert.FromBase64String(D);
	}
}

public class JSONWriter
{
	private System.Text.StringBuilder Text = new();
	/// <summary>
	/// FirstKeyStack holds the enclosing container's IsFirstKey while a nested object or array is
	/// open. IsFirstKey stays true until the current container gets its first key or element.
	/// </summary>
	private List<bool> FirstKeyStack = new();
	private bool IsFirstKey;

	public void OpenObject()
	{
		// The outer flag is saved so the outer container, after CloseObject, still knows it has
		// items and writes a comma next.
		FirstKeyStack.Add(IsFirstKey);
		IsFirstKey = true;
		Text.Append('{');
	}

	public void CloseObject()
	{
		Text.Append('}');
		// An unmatched close finds the stack empty, and [^1] then throws.
		IsFirstKey = FirstKeyStack[^1];
		FirstKeyStack.RemoveAt(FirstKeyStack.Count - 1);
	}

	public void OpenArray()
	{
		FirstKeyStack.Add(IsFirstKey);
		IsFirstKey = true;
		Text.Append('[');
	}

	public void CloseArray()
	{
		Text.Append(']');
		IsFirstKey = FirstKeyStack[^1];
		FirstKeyStack.RemoveAt(FirstKeyStack.Count - 1);
	}

	public void WriteArrayElement()
	{
		// Call this before each array element, since it writes only the separating comma: element,
		// 1, element, 2 inside OpenArray and CloseArray gives [1,2].
		if(IsFirstKey)
		{
			IsFirstKey = false;
		}
		else
		{
			Text.Append(',');
		}
	}

	public void WriteKey(string Key)
	{
		// The key is written as given, without escaping, and a value Write call must follow.
		if(IsFirstKey)
		{
			IsFirstKey = false;
		}
		else
		{
			Text.Append(',');
		}
		Text.Append('"');
		Text.Append(Key);
		Text.Append('"');
		Text.Append(':');
	}

	public void WriteString(string value)
	{
		if(string.IsNullOrEmpty(value))
		{
			Text.Append("\"\"");
		}
		else
		{
			int len = value.Length;
			bool NeedEscape = false;
			for(int i = 0; i < len; i++)
			{
				char c = value[i];
				// The first pass looks for control characters, quotes, apostrophes, angle brackets
				// or backslashes. If there are none, the value is copied verbatim. Null and empty
				// both become "".
				if(c >= '\0' && c <= '\u001f' || c == '\"' || c == '\'' || c == '<' || c == '>' || c == '\\')
				{
					NeedEscape = true;
					break;
				}
			}
			if(!NeedEscape)
			{
				Text.Append('\"');
				Text.Append(value);
				Text.Append('\"');
			}
			else
			{
				Text.Append('\"');

				for(int i = 0; i < len; i++)
				{
					char c = value[i];
					if(c >= '\0' && c <= '\u0007' || c == '\u000B' || c >= '\u000E' && c <= '\u001f' || c == '\'' || c == '<' || c == '>')
					{
						Text.AppendFormat("\\u{0:x4}", (int)c);
					}
					else
					{
						switch((int)c)
						{
							case 8:
								Text.Append("\\b");
								break;
							case 9:
								Text.Append("\\t");
								break;
							case 10:
								Text.Append("\\n");
								break;
							case 13:
								Text.Append("\\r");
								break;
							case 12:
								Text.Append("\\f");
								break;
							case 34:
								Text.Append("\\\"");
								break;
							case 92:
								Text.Append("\\\\");
								break;
							default:
								Text.Append(c);
								break;
						}
					}
				}
				Text.Append("\"");
			}
		}
	}

	/// <summary>
	/// Only the decimal separator is set, so 1.5 prints as 1.5 whatever the thread culture is.
	/// </summary>
	static System.Globalization.NumberFormatInfo DoubleFormatInfo = new System.Globalization.NumberFormatInfo() { NumberDecimalSeparator = "." };

	public void WriteInteger(int value)
	{
		Text.Append(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
	}

	public void WriteLong(long value)
	{
		Text.Append(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
	}

	public void WriteDouble(double value)
	{
		Text.Append(value.ToString(DoubleFormatInfo));
	}

	public void WriteDecimal(decimal value)
	{
		Text.Append(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
	}

	public void WriteGuid(Guid value)
	{
		Text.Append('\"');
		// The default hyphenated format is what Guid.Parse in GetGuid reads back.
		Text.Append(value.ToString());
		Text.Append('\"');
	}

	public void WriteDateTime(DateTime value)
	{
		Text.Append('\"');
		// The output matches the fixed character positions GetDateTime reads, and the reader never
		// checks the separators.
		Text.Append(value.ToString("dd.MM.yyyy HH:mm:ss"));
		Text.Append('\"');
	}

	public void WriteTimeSpan(TimeSpan value)
	{
		Text.Append('\"');
		// The parameterless TimeSpan.ToString gives the constant format that GetTimeSpan parses
		// with the invariant culture.
		Text.Append(value.ToString());
		Text.Append('\"');
	}

	public void WriteBool(bool value)
	{
		// This emits True or False with a capital letter rather than lowercase JSON literals.
		Text.Append(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
	}

	public void WriteNull()
	{
		Text.Append("null");
	}

	public void WriteBytes(byte[] value)
	{
		Text.Append('\"');
		Text.Append(Convert.ToBase64String(value));
		Text.Append('\"');
	}

	public string GetText()
	{
		return Text.ToString();
	}

	public byte[] GetBytes()
	{
		// UTF8.GetBytes adds no byte order mark.
		return System.Text.Encoding.UTF8.GetBytes(Text.ToString());
	}
}
