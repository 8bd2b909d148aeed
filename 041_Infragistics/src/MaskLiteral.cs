/*
 * Represents a fixed character copied from the mask into the text. It is last in Utils.MaskTypes,
 * so it catches whatever no other element claims.
 */
namespace Infragistics
{
    internal class MaskLiteral : MaskBase
    {
        private const string MaskTemplateConstant = " ";
        private const bool IsEditableConstant = false;
        private const bool IsLiteralConstant = true;

        public MaskLiteral()
        {
            InitializeCharList();
        }

        public override bool IsEditable
        {
            get { return IsEditableConstant; }
        }

        public override bool IsLiteral
        {
            get { return IsLiteralConstant; }
        }

        public override string MaskTemplate
        {
            get { return MaskTemplateConstant; }
        }

        /// <summary>
        /// Matches any non-empty mask and takes its first character, since TemplateLength of " " is
        /// 1; for "-99", MaskTemplateValue becomes "-". After an escape, this is the only type
        /// MaskManager tries.
        /// </summary>
        public override int ContainsMask(string mask)
        {
            int result = -1;
            if (!string.IsNullOrEmpty(mask))
            {
                result = TemplateLength;
                MaskTemplateValue = mask.Substring(0, result);
            }

            return result;
        }
    }
}
