/*
 * Represents the optional alphanumeric position in a mask, written "a". Parse stages the first
 * character of the input when it is a letter or digit. The base ApplyChanges later commits that
 * character from NewCharList into CharList.
 */
using System;

namespace Infragistics
{
    internal class MaskAlphanumericOptional : MaskBase
    {
        private const string MaskTemplateConstant = "a";

        public MaskAlphanumericOptional()
        {
            InitializeCharList();
        }

        public override string MaskTemplate
        {
            get { return MaskTemplateConstant; }
        }

        public override ParseResult Parse(string value)
        {
            var result = new ParseResult();
            bool isNullOrEmpty = string.IsNullOrEmpty(value);

            if (!isNullOrEmpty &&
                value.Length >= RequiredValueLength &&
                Char.IsLetterOrDigit(value, 0))
            {
                result.IsValid = true;
                HasValue = true;
                // Only the first character is tested and stored, so "7x" is accepted on '7'.
                NewCharList[0] = value[0];
            }
            else
            {
                result.IsValid = false;
            }
            return result;
        }
    }
}
