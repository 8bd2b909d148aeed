/*
 * Holds a Balsamiq control's string attributes as a dictionary and offers typed readers, plus
 * setters that push values onto model controls. Members that use the indexer directly throw
 * KeyNotFoundException when their key is absent. These are ControlType, Text and its split forms,
 * SetForeground, GetBounds and SetFontSize. GetValue, GetIntValue, SetOpacity and SetStyleProperty
 * check ContainsKey first and skip or fall back instead. Colors and font styles go through
 * BalsamiqColorConverter and BalsamiqFontStyleConverter onto the Text control's properties.
 */
using System;
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Globalization;
using System.Linq;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    public class BalsamiqControlProperties : Dictionary<string, string>
    {
        public BalsamiqControlProperties(IDictionary<string, string> dictionary)
            : base(dictionary)
        {}

        public string ControlType
        {
            get { return this["controlTypeID"]; }
        }

        public bool HasNotEmptyText
        {
            // ContainsKey is checked first so that Text, which would throw, is only read when the
            // key exists. Whitespace-only text counts as empty.
            get { return ContainsKey("text") && !string.IsNullOrWhiteSpace(Text); }
        }

        public string Text
        {
            get { return this["text"]; }
        }

        public string[] TextSplit
        {
            get { return Text.Split(','); }
        }

        public string[] GetSplitText(char character)
        {
            return Text.Split(character);
        }

        public string[] GetSplitTextWithoutPrefixSpace(char character)
        {
            var arrayText = Text.Split(character);

            // Only a single leading space is removed: "a, b,  c" split on ',' gives "a", "b" and "
            // c".
            return arrayText.Select(s => s.Length > 0 && s[0] == ' ' ? s.Substring(1) : s).ToArray();
        }

        public string GetValue(string key, string defaultValue)
        {
            if (ContainsKey(key))
            {
                return this[key];
            }

            return defaultValue;
        }

        public void SetForeground(DataObject control, string colorKey)
        {
            new BalsamiqColorConverter().ConvertAndAssign(control, Prototypes.Model.Views.Controls.Text.ForegroundProperty, colorKey, this[colorKey]);
        }

        public void SetForeground(DataObject control)
        {
            SetForeground(control, "color");
        }

        public void SetOpacity(Prototypes.Model.Views.Control control)
        {
            if (ContainsKey("backgroundAlpha"))
            {
                // The invariant culture makes "0.5" parse the same way under any locale.
                control.Opacity = Double.Parse(this["backgroundAlpha"], CultureInfo.InvariantCulture);
            }
        }

        public void SetTextStyleProperties(Prototypes.Model.Views.Control control)
        {
            SetStyleProperty(control, "bold");
            SetStyleProperty(control, "italic");
            SetStyleProperty(control, "underline");

            // Bold, italic and underline apply to any control, but the font size is set only on
            // Text instances.
            var text = control as Text;

            if (text != null)
            {
                SetFontSize(text);
            }
        }

        public void SetStyleProperty(DataObject control, string style)
        {
            if (ContainsKey(style))
            {
                new BalsamiqFontStyleConverter().ConvertAndAssign(control, Prototypes.Model.Views.Controls.Text.FontStyleProperty, style, this[style]);
            }
        }

        public int? GetIntValue(string key)
        {
            int value;

            // Returns null for both a missing key and an unparsable value such as "12px".
            if (ContainsKey(key) && Int32.TryParse(this[key], out value))
            {
                return value;
            }

            return null;
        }

        public Bounds GetBounds()
        {
            var x = Int32.Parse(this["x"], CultureInfo.InvariantCulture);
            var y = Int32.Parse(this["y"], CultureInfo.InvariantCulture);
            var w = Int32.Parse(this["w"], CultureInfo.InvariantCulture);
            var h = Int32.Parse(this["h"], CultureInfo.InvariantCulture);

            // A width or height of -1 means the measured value is used instead: with w = -1 and
            // measuredW = 120, the width is 120. In that case the measured key must exist.
            var width = w == -1 ? Int32.Parse(this["measuredW"], CultureInfo.InvariantCulture) : w;
            var height = h == -1 ? Int32.Parse(this["measuredH"], CultureInfo.InvariantCulture) : h;

            return Bounds.Create(x,y, width,height);
        }

        public void SetFontSize(Text control)
        {
            control.FontSize = Int32.Parse(this["size"], CultureInfo.InvariantCulture);
        }
    }
}
