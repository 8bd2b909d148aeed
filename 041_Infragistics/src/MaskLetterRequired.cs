/*
 * Required letter position, written "L". It reuses the optional letter's Parse and differs only in
 * being required, so MaskManager.IsValid fails until it holds a letter.
 */
namespace Infragistics
{
    internal class MaskLetterRequired : MaskLetterOptional
    {
        private const string MaskTemplateConstant = "L";

        private const bool IsRequiredConstant = true;

        public MaskLetterRequired()
        {
            InitializeCharList();
        }

        public override bool IsRequired
        {
            get { return IsRequiredConstant; }
        }

        public override string MaskTemplate
        {
            get { return MaskTemplateConstant; }
        }
    }
}
