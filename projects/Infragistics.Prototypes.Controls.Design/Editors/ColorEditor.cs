/*
 * Color editor that keeps its recent-colors palette in project options. It reads stored hex
 * strings into the palette when the editor opens. It writes the palette back after an edit only if
 * the value has changed.
 */
using System;
using System.Linq;
using System.Windows.Media;
using Infragistics.Controls.Editors;
using Infragistics.Models.Injection;
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    public class ColorEditor : Infragistics.Models.PropertyEditor.EditControls.ColorEditor
    {
        readonly IProjectOptions _projectOptions;
        private object _originalValue;

        public ColorEditor(IProjectOptions projectOptions)
        {
            _projectOptions = projectOptions;
        }
	
        protected override void LoadRecentColors()
        {
            // Captures the value at open time. AfterEndEdit compares against it to decide whether
            // to persist.
            _originalValue = Value;

            RecentColors = new ColorPalette();

            var recentColors = _projectOptions.GetRecentColors();
            if (recentColors != null)
            {
                foreach (string recentColor in recentColors)
                {
                    // "#" is stripped and the rest is parsed as hex, then split into bytes in ARGB
                    // order. For example, "#FF102030" gives A=0xFF, R=0x10, G=0x20, B=0x30.
                    var rgbValue = int.Parse(recentColor.Replace("#", ""), 
                                             System.Globalization.NumberStyles.HexNumber);

                    RecentColors.Colors.Add( Color.FromArgb(
                        (byte)((rgbValue & 0xff000000) >> 0x18),
                        (byte)((rgbValue & 0xff0000) >> 0x10),
                        (byte)((rgbValue & 0xff00) >> 8),
                        (byte)(rgbValue & 0xff)));
                }
            }

            // The palette is filled before the base method runs.
            base.LoadRecentColors();
        }

	
        protected override void AfterEndEdit()
        {
            // Saves only when a value exists and its text differs from the captured one. For
            // example, an edit that leaves the same color does not rewrite the options.
            if (Value != null &&
                (_originalValue == null ||
                    _originalValue.ToString() != Value.ToString()))
            {
                // WPF Color.ToString gives the "#AARRGGBB" form, which the parsing above reads
                // back.
                var recentColors = RecentColors.Colors.Select(recentlySelectedColor => 
                                                                    recentlySelectedColor.Color.ToString()).ToArray();
                _projectOptions.SetRecentColors(recentColors);
            }

            base.AfterEndEdit();
        }
    }
}
