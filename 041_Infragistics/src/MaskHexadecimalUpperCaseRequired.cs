/*
 * Represents a required hexadecimal position, written "H". Parse stages a digit or a letter from a
 * to f in either case, and PresentText upper-cases it on display.
 */
using System;
using System.Globalization;

namespace Infragistics
{
    internal class MaskHexadecimalUpperCaseRequired : MaskBase
    {
        private const string MaskTemplateConstant = "H";
        private const string HexadecimalLetters = "abcdef";
        private const bool IsRequiredConstant = true;
        public MaskHexadecimalUpperCaseRequired()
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

        public override ParseResult Parse(string value)
        {
            var result = new ParseResult();
            bool isNullOrEmpty = string.IsNullOrEmpty(value);

            // Case is folded with CultureInfo, which must already be set, as MaskManager does on
            // creation. "f3" passes on 'f', which is staged as typed. Char.IsNumber also admits
            // Unicode numeric characters beyond 0 to 9.
            if (!isNullOrEmpty &&
                value.Length >= RequiredValueLength &&
                (Char.IsNumber(value, 0) || HexadecimalLetters.ToLower(CultureInfo).IndexOf(value.ToLower(CultureInfo)[0]) != -1))
            {
                result.IsValid = true;
                HasValue = true;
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
