using System;
using System.Linq;

using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    /// <summary>
    /// Class responsible for converting RadioButtonGroup
    /// </summary>
    internal class RadioButtonGroupConverter : BalsamiqControlConverter
    {
        /// <summary>
        /// Reference to character width mapper
        /// </summary>
        private readonly CharacterWidthMapper _characterWidthMapper = new CharacterWidthMapper();

        /// <summary>
        /// Widens the option group so that its widest option fits
        /// </summary>
        /// <param name="targetObject">The target object</param>
        /// <param name="properties">The properties to assign</param>
        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            OptionGroup optionGroup = targetObject as OptionGroup;
            // Each option is measured with "AI " in front of its text, so the width allows more
            // than the text alone. Max throws if the group has no items.
            double maxWidth =
                optionGroup.Items.Max(i => _characterWidthMapper.Measure("AI " + i.Text, optionGroup.FontFamily, optionGroup.FontStyle, optionGroup.FontSize).Width);
            Model.Primitives.Bounds bounds = optionGroup.GetBounds();
            // The group is only ever widened, never narrowed. The measured width is truncated, so
            // 118.7 becomes 118.
            optionGroup.SetBounds(Model.Primitives.Bounds.Create(bounds.Left, bounds.Top, Math.Max(bounds.Width, (int)maxWidth), bounds.Height));
        }
    }
}
