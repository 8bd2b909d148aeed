/*
 * Represents the currency-symbol placeholder "$" as a non-editable literal whose displayed text
 * comes from the culture rather than from the mask. Setting CultureInfo and matching the token
 * both refresh MaskTemplateValue to NumberFormat.CurrencySymbol. As a result, a culture change on
 * MaskManager updates the symbol shown.
 */
using System.Globalization;

namespace Infragistics
{
    internal class MaskLiteralCurrencySymbol : MaskBase
    {
        private const string MaskTemplateConstant = "$";
        private const bool IsEditableConstant = false;
        private const bool IsLiteralConstant = true;
        private CultureInfo _culture;

        public MaskLiteralCurrencySymbol()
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

        /// <summary>
        /// Reads CultureInfo, which MaskManager assigns before calling ContainsMask; with a null
        /// culture this read throws. For de-DE the value becomes "€", and for en-US it becomes "$".
        /// </summary>
        private void SetValue()
        {
          MaskTemplateValue = CultureInfo.NumberFormat.CurrencySymbol;
        }
    }
}
