/*
 * Turns a label built from Balsamiq properties into its final form: text properties are applied,
 * the font size is reduced by a step that grows with size, and the label is moved down by
 * TopMargin. Only the plain label, title and subtitle control types get auto sizing; any other
 * type keeps its width and height, less the margin.
 */
using System;
using System.Windows;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace  Infragistics.Prototypes.Formats.Balsamiq
{
    /// <summary>
    /// <see cref="BalsamiqControlConverter"/> implementation that allows label mappings to be customized.
    /// </summary>
    internal class LabelConverter : BalsamiqControlConverter
    {
        private const int TopMargin = 3;

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            var label = targetObject as Label;
            // Every branch below rebuilds the bounds from these original values.
            var bounds = label.GetBounds();
            new TextPropertySetter(label, properties).SetProperties();
            label.FontSize = GetAdjustedFontSize(label.FontSize);
            
            if (properties["controlTypeID"] == "com.balsamiq.mockups::Label" || properties["controlTypeID"] == "com.balsamiq.mockups::Title" || properties["controlTypeID"] == "com.balsamiq.mockups::SubTitle")
            {
                if (label.Align == TextAlignment.Left)
                {
                    label.SetBounds(Bounds.CreateAutoSize(bounds.Left, bounds.Top + TopMargin, 0, 0));
                    return;
                }
                Size textSize = new CharacterWidthMapper().Measure(label.Text, label.FontFamily, label.FontStyle, label.FontSize);
                // Width is the larger of the old width and the measured text, so width 80 with
                // text 95.4 wide gives 95; height shrinks by TopMargin so the bottom edge stays
                // where it was.
                label.SetBounds(Bounds.Create(bounds.Left, bounds.Top + TopMargin, (int)System.Math.Max(bounds.Width, textSize.Width), bounds.Height - TopMargin, 0, int.MaxValue, 0, int.MaxValue, autoWidth: false, autoHeight: true));
                return;
            }
            label.SetBounds(Bounds.Create(bounds.Left, bounds.Top + TopMargin, bounds.Width, bounds.Height - TopMargin, 0, int.MaxValue, 0, int.MaxValue, autoWidth: false, autoHeight: false));
        }

        /// <summary>
        /// Gets an adjusted font size that better represents how Balsamiq's font size corresponds.
        /// </summary>
        /// <param name="fontSize"></param>
        /// <returns></returns>
        private static double GetAdjustedFontSize(double fontSize)
        {
            // Sizes up to 11 stay as they are; for example 12 becomes 11, 40 becomes 37 and 72
            // becomes 68.
            if (fontSize <= 11)
                return fontSize;

            if (fontSize < 40)
                return fontSize - 1;

            if (fontSize < 72)
                return fontSize - 3;
                
            return fontSize - 4;
        }
    }
}
