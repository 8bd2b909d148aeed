using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    /// <summary>
    /// Contains all balsamiq control properties and help with processing them
    /// </summary>
    public class BalsamiqControlProperties : Dictionary<string, string>
    {
        /// <summary>
        /// Copies the given entries, so later edits here do not change the source dictionary.
        /// </summary>
        public BalsamiqControlProperties(IDictionary<string, string> dictionary)
            : base(dictionary) { }

        /// <summary>
        /// Returns the <c>controlTypeID</c> property of the balsamiq control.
        /// </summary>
        public string ControlType { get { return this["controlTypeID"]; } }

        /// <summary>
        /// Signalizes whether the key "text" contains an none empty text.
        /// </summary>
        public bool HasNotEmptyText
        {
            // ContainsKey is checked first because the Text indexer throws when "text" is missing.
            get { return this.ContainsKey("text") && !string.IsNullOrWhiteSpace(this.Text); }
        }

        /// <summary>
        /// Returns the value of the <c>text</c> property.
        /// </summary>
        public string Text { get { return this["text"]; } }

        /// <summary>
        /// Returns the value of the <c>text</c> property split by commas.
        /// </summary>
        public string[] TextSplit { get { return this.Text.Split(','); } }

        /// <summary>
        /// Splits the text of the balsamiq control using the given char.
        /// It does not Trim the resulting strings.
        /// </summary>
        public string[] GetSplitText(char character) { return this.Text.Split(character); }

        /// <summary>
        /// Does a Split on the  <c>text</c> property of the current balsamiq control.
        /// </summary>
        public string[] GetSplitTextWithoutPrefixSpace(char character)
        {
            var split = this.Text.Split(character);
            // Strips only one leading space, so "a,  b" split on ',' gives "a" and " b".
            return split.Select(s => s.Length > 0 && s[0] == ' ' ? s.Substring(1) : s).ToArray();
        }

        /// <summary>
        /// Gets the value of the specified key. Returns the default value if the key does not exist.
        /// </summary>
        public string GetValue(string key, string defaultValue)
        {
            return this.ContainsKey(key) ? this[key] : defaultValue;
        }

        /// <summary>
        /// Sets the foreground of the specified control using the value of the specified key.
        /// </summary>
        public void SetForeground(DataObject control, string colorKey)
        {
            new BalsamiqColorConverter().ConvertAndAssign(
                    control,
                    Model.Views.Controls.Text.ForegroundProperty,
                    colorKey,
                    this[colorKey]);
        }

        /// <summary>
        /// Sets the foreground of the specified control using the value of the 'color' key.
        /// </summary>
        public void SetForeground(DataObject control)
        {
            SetForeground(control, "color");
        }

        public void SetOpacity(Control control)
        {
            if (ContainsKey("backgroundAlpha"))
            {
                // Uses the invariant culture, so "0.5" parses the same on every machine.
                control.Opacity = Double.Parse(this["backgroundAlpha"], CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Only the style keys that are present are applied. Font size is set only on Text controls
        /// and needs a "size" key.
        /// </summary>
        public void SetTextStyleProperties(Control control)
        {
            SetStyleProperty(control, "bold");
            SetStyleProperty(control, "italic");
            SetStyleProperty(control, "underline");
            if (control is Text)
            {
                SetFontSize(control as Text);
            }
        }

        public void SetStyleProperty(DataObject control, string style)
        {
            if (this.ContainsKey(style))
            {
                new BalsamiqFontStyleConverter().ConvertAndAssign(control, Model.Views.Controls.Text.FontStyleProperty, style, this[style]);
            }
        }

        /// <summary>
        /// Returns null when the key is missing or its value is not an integer.
        /// </summary>
        public int? GetIntValue(string key)
        {
            int temp;
            if (this.ContainsKey(key) && int.TryParse(this[key], out temp))
            {
                return temp;
            }
            return null;
        }

        public Bounds GetBounds()
        {
            int x = int.Parse(this["x"], CultureInfo.InvariantCulture);
            int y = int.Parse(this["y"], CultureInfo.InvariantCulture);
            int w = int.Parse(this["w"], CultureInfo.InvariantCulture);
            int h = int.Parse(this["h"], CultureInfo.InvariantCulture);

            // A width or height of -1 means "auto", so the measured value is used instead. For
            // example, w="-1" with measuredW="120" gives a width of 120.
            int finalWidth = w == -1 ? int.Parse(this["measuredW"], CultureInfo.InvariantCulture) : w;
            int finalHeight = h == -1 ? int.Parse(this["measuredH"], CultureInfo.InvariantCulture) : h;

            return Bounds.Create(x, y, finalWidth, finalHeight);
        }

        /// <summary>
        /// Throws if "size" is missing or not an integer.
        /// </summary>
        public void SetFontSize(Text control)
        {
            control.FontSize = int.Parse(this["size"], CultureInfo.InvariantCulture);
        }
    }
}
