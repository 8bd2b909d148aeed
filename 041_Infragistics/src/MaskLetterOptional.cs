/*
 * Represents an optional letter position, written "?". Parse stages the first character of the
 * input when char.IsLetter accepts it. Otherwise it reports the input as invalid and leaves the
 * staged character unchanged.
 */
namespace Infragistics
{
    internal class MaskLetterOptional : MaskBase
    {
        private const string MaskTemplateConstant = "?";

        public MaskLetterOptional()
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
                char.IsLetter(value, 0))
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
