/*
 * Represents the date-separator placeholder "/" as a non-editable literal whose text follows the
 * culture. Setting CultureInfo and matching the token both recompute MaskTemplateValue. As a
 * result, a culture change on MaskManager updates the separator shown.
 */
using System.Globalization;

namespace Infragistics
{
    internal class MaskLiteralDateSeparator : MaskBase
    {
        private const string MaskTemplateConstant = "/";
        private const bool IsEditableConstant = false;
        private const bool IsLiteralConstant = true;
        private CultureInfo _culture;

        public MaskLiteralDateSeparator()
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

        public override CultureInfo CultureInfo
        {
            get
            {
                return _culture;
            }
            set
            {
                _culture = value;
                SetValue();
            }
        }

        public override int ContainsMask(string mask)
        {
            int result = -1;
            if (!string.IsNullOrEmpty(mask) && mask.IndexOf(MaskTemplate, System.StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                result = TemplateLength;
                SetValue();
            }

            return result;
        }

        private void SetValue()
        {
            // The separator is taken from the short date pattern through Utils.GetDateSeparator,
            // not from DateTimeFormat.DateSeparator. "dd.MM.yyyy" yields ".", and a pattern made
            // only of d, M and y characters yields "/".
            MaskTemplateValue = Infragistics.Utils.GetDateSeparator(CultureInfo.DateTimeFormat.ShortDatePattern);
        }
    }
}
