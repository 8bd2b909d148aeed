/*
 * Widens an option group so its widest item fits: each item's text, with "AI " prepended, is
 * measured in the group's font, and the group width becomes the larger of that measurement and its
 * current width.
 */
using System.Linq;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class RadioButtonGroupConverter : BalsamiqControlConverter
    {
        private readonly CharacterWidthMapper _characterWidthMapper = new CharacterWidthMapper();

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            var radioButtonGroup = targetObject as OptionGroup;
            // An empty Items list makes Max throw.
            var maxWidth = radioButtonGroup.Items.Max(i => _characterWidthMapper.Measure("AI " + i.Text, radioButtonGroup.FontFamily, radioButtonGroup.FontStyle, radioButtonGroup.FontSize).Width);
            var bounds = radioButtonGroup.GetBounds();
            radioButtonGroup.SetBounds(Infragistics.Prototypes.Model.Primitives.Bounds.Create(bounds.Left, bounds.Top, System.Math.Max(bounds.Width, (int)maxWidth), bounds.Height));
        }
    }
}
