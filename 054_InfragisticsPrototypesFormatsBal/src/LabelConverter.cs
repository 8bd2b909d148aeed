/*
 * Turns a Balsamiq label-style control into a Label. It copies the text settings through
 * TextPropertySetter, shrinks the font size by an amount that depends on its range, and then
 * rebuilds the bounds shifted down by TopMargin. Label, Title and SubTitle controls that are not
 * right-aligned widen to at least the measured text width. Right-aligned ones get auto-sized
 * bounds instead.
 */
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using System;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    /// <summary>
    /// Converter of Label control
    /// </summary>
    internal class LabelConverter : BalsamiqControlConverter
    {
        /// <summary>
        /// Top margin
        /// </summary>
        private const int TopMargin = 3;

        /// <summary>
        /// Assign Label control the specified Balsamiq properties
        /// </summary>
        /// <param name="targetObject">The target object</param>
        /// <param name="properties">The properties to assign</param>
        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            Label label = targetObject as Label;
            // The bounds are read before any text properties are applied, so the new bounds come
            // from the control's original position and size.
            Model.Primitives.Bounds controlBounds = label.GetBounds();

            new TextPropertySetter(label, properties).SetProperties();

            // GetAdjustedFontSize runs before measuring, so the measured width below uses the
            // reduced size.
            label.FontSize = GetAdjustedFontSize(label.FontSize);

            if (properties["controlTypeID"] == "com.balsamiq.mockups::Label" || properties["controlTypeID"] == "com.balsamiq.mockups::Title" || properties["controlTypeID"] == "com.balsamiq.mockups::SubTitle")
            {
                if (label.Align == Model.Views.Primitives.TextAlignment.Right)
                {
                    // Only the shifted top-left corner is kept here, and the size is left to
                    // auto-sizing.
                    label.SetBounds(Model.Primitives.Bounds.CreateAutoSize(controlBounds.Left, controlBounds.Top + TopMargin));
                }
                else
                {
                    // The text is measured with the adjusted font, so the width grows when the
                    // text would not fit the original box.
                    Model.Primitives.Dimensions autoDimensions = new CharacterWidthMapper().Measure(label.Text, label.FontFamily, label.FontStyle, label.FontSize);
                    // The height loses TopMargin, so the bottom edge stays where it was while the
                    // top moves down.
                    label.SetBounds(
                        Model.Primitives.Bounds.Create(
                            controlBounds.Left,
                            controlBounds.Top + TopMargin,
                            Math.Max(controlBounds.Width, autoDimensions.Width),
                            controlBounds.Height - TopMargin,
                            1, int.MaxValue, 1, int.MaxValue, false, true)
                        );
                }
            }
            else
            {
                // Any other control type keeps its original width, with the same downward shift.
                label.SetBounds(Model.Primitives.Bounds.Create(
                                    controlBounds.Left,
                                    controlBounds.Top + TopMargin,
                                    controlBounds.Width,
                                    controlBounds.Height - TopMargin,
                                    1, int.MaxValue, 1, int.MaxValue, false, false)
                                );
            }
        }

        /// <summary>
        /// Gets the adjusted font size.
        /// </summary>
        /// <param name="fontSize">Size of the font.</param>
        /// <returns>Adjusted font size</returns>
        private static double GetAdjustedFontSize(double fontSize)
        {
            // Sizes of 11 or less are returned unchanged.
            if (fontSize <= 11)
            {
                return fontSize;
            }

            // For example, 12 becomes 11 and 39 becomes 38.
            if (fontSize < 40)
            {
                return fontSize - 1;
            }

            // For example, 40 becomes 37 and 71 becomes 68.
            if (fontSize < 72)
            {
                return fontSize - 3;
            }

            // Sizes of 72 and above lose 4, so 72 becomes 68, the same result as 71.
            return fontSize - 4;
        }
    }
}
