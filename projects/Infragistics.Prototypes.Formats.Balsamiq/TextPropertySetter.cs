/*
 * Applies entries from a string-keyed property dictionary to a Text model. It sets the text with
 * markup stripped, bold, italic and underline through the font-style converter, an integer size as
 * FontSize, and alignment. Both SetProperties overloads run the same four steps in the same order.
 */
using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Primitives;
using System.Windows;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
	public class TextPropertySetter
	{
		private readonly Text _text;
		private readonly IDictionary<string, string> _properties;

		public TextPropertySetter(Text text)
			:
			this(text, new Dictionary<string, string>())
		{}

		public TextPropertySetter(Text text, IDictionary<string, string> properties)
		{
			_text = text;
			_properties = properties;
		}

		public void SetProperties()
		{
			// Throws KeyNotFoundException when "text" is absent, so instances built with the
			// one-argument constructor's empty dictionary must use the string overload.
			SetTextProperties(_properties["text"]);
			SetStyleProperties();
			SetFontSize();
			SetAlignment();
		}

		public void SetProperties(string text)
		{
			SetTextProperties(text);
			SetStyleProperties();
			SetFontSize();
			SetAlignment();
		}

		private void SetTextProperties(string text)
		{
			// Only these six types receive text; any other Text keeps its text, while style, size
			// and alignment still apply.
			if (_text is Label)
			{
				((Label)_text).Text = new MarkupRemover().RemoveAll(text);
			}
			else if (_text is TextBox)
			{
				((TextBox)_text).Text = new MarkupRemover().RemoveAll(text);
			}
			else if (_text is Button)
			{
				((Button)_text).Text = new MarkupRemover().RemoveAll(text);
			}
			else if (_text is CheckBox)
			{
				((CheckBox)_text).Text = new MarkupRemover().RemoveAll(text);
			}
			else if (_text is Link)
			{
				((Link)_text).Text = new MarkupRemover().RemoveAll(text);
			}
			else if (_text is Note)
			{
				((Note)_text).Text = new MarkupRemover().RemoveAll(text);
			}
		}

		private void SetAlignment()
		{
			// Alignment is always assigned when the model supports it, so an absent "align" resets
			// it to left.
			var alignValue = "left"; //this is the BMML default
			if (_properties.ContainsKey("align"))
			{
				alignValue = _properties["align"];
			}
			var property = _text.GetDataType().GetProperty("Align", true, false);
			if (property != null && property.Type.InstanceType == typeof(TextAlignment))
			{
				new BalsamiqAlignmentConverter().ConvertAndAssign(_text, property, "align", alignValue);
			}
		}

		private void SetStyleProperties()
		{
			SetStyleProperty("bold");
			SetStyleProperty("italic");
			SetStyleProperty("underline");
		}

		private void SetFontSize()
		{
			string fontSizeValue;
			int fontSize;
			// A missing or non-integer size, such as "12.5", leaves FontSize unchanged.
			if (_properties.TryGetValue("size", out fontSizeValue) && int.TryParse(fontSizeValue, out fontSize))
			{
				_text.FontSize = fontSize;
			}
		}

		private void SetStyleProperty(string style)
		{
			// An absent style key leaves the font style untouched rather than clearing it.
			if (_properties.ContainsKey(style))
			{
				new BalsamiqFontStyleConverter().ConvertAndAssign(_text, Text.FontStyleProperty, style, _properties[style]);
			}
		}
	}
}
