/*
 * Reuses ArrowConverter's conversion for arrows that have neither arrowhead flag set, so they
 * become plain lines.
 */
namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class ArrowToLineConverter : ArrowConverter
    {
        public override bool ShouldApplyConverter(BalsamiqControlProperties properties)
        {
            return IsLine(properties);
        }

    }
}
