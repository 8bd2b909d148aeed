// Stand-in for the vendor editor's resource strings (XamMaskedEditor.GetString) and its typing through part 041's mask engine,
// kept apart from the XamMaskedEditor control (a WPF TextBox) so that the engine loads where WPF can't.
using System.Collections.Generic;
using System.Globalization;
using Infragistics.Controls.Editors;

// In namespace Infragistics, which holds (or encloses) each of 041's files, so that their XamMaskedEditor.GetString calls find it.
namespace Infragistics
{
	internal static class MaskedText
	{
		private static readonly Dictionary<string, string> Strings = new Dictionary<string, string>
		{
			{ "LE_ParseMethodIsNotImplemented", "The mask part {0} takes no input." },
			{ "LE_ApplyChangesIsNotAllowed", "Only an editable mask part takes or drops changes." },
			{ "LE_BadNumericMask", "A numeric mask is written {double:integer digits.fraction digits}." },
			{ "LE_BadNumericSymbol", "The character does not fit the numeric mask." },
			{ "LE_CharConverterRule", "Exactly one character is required." },
			{ "LE_CorrectNumericTypeSyntax", "The value type is written prefix:TypeName or System.TypeName." },
			{ "LE_AcceptableNumericTypes", "The value type must be Int16, Int32, Int64, Single or Double." },
			{ "LE_NotCorrectNumericType", "The value is not of the editor's numeric type." }
		};

		extension(XamMaskedEditor)
		{
			public static string GetString(string name)
			{
				string text;
				return Strings.TryGetValue(name, out text) ? text : name;
			}
		}

		// The named masks ({date}, ...) are not in 041's engine: under them (and without a mask) the text is edited as is.
		internal static MaskManager Create(string mask)
		{
			return string.IsNullOrEmpty(mask) || mask.StartsWith("{") ? null : new MEMaskManager(mask, CultureInfo.CurrentCulture, false);
		}

		// The text is read into the mask character by character, as typed, and given back with its literals.
		internal static string Apply(MaskManager maskManager, string text)
		{
			maskManager.InitializeMasks();
			for (int i = 0; i < (text ?? string.Empty).Length; i++)
				maskManager.NewSymbol(i + 1, text);
			return Present(maskManager);
		}

		// A key typed at the caret: returns the caret after it, which stays put when the mask refuses the key.
		internal static int Type(MaskManager maskManager, string text, int caret, char symbol)
		{
			return maskManager.NewSymbol(caret + 1, (text ?? string.Empty).Substring(0, caret) + symbol);
		}

		internal static string Present(MaskManager maskManager)
		{
			string text;
			maskManager.TextPresentation(false, MaskMode.IncludeLiterals, ' ', '_', out text);
			return text;
		}
	}
}
