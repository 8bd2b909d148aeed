/*
 * Lower-case variant of the hexadecimal position, written "h". Parsing is inherited, and
 * PresentText lowers its characters through an exact type check.
 */
namespace Infragistics
{
    internal class MaskHexadecimalLowerCaseRequired : MaskHexadecimalUpperCaseRequired
    {
        private const string MaskTemplateConstant = "h";

        public MaskHexadecimalLowerCaseRequired()
        {
            InitializeCharList();
        }

        public override string MaskTemplate
        {
            get { return MaskTemplateConstant; }
        }
    }
}
