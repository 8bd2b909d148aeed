using System;

namespace Infragistics
{
    /// <summary>
    /// Represents a MaskBase that represents the optional (non-required) numeric or sign.
    /// </summary>
    internal class MaskNumberOrSignOptional : Infragistics.MaskBase
    {
        #region Constants
    
        private const string MinusSignSymbol = "-";
        private const bool IsRequiredConstant = false;
        /// <summary>
        /// The template is a single control character, code 131, used internally as the mask symbol
        /// for digit-or-sign.
        /// </summary>
        private readonly string _maskTemplateConstant = Convert.ToChar(131).ToString();

        #endregion Constants

        #region Constructor

        public MaskNumberOrSignOptional()
            : base()
        {
            this.InitializeCharList();
        }

        #endregion Constructor

        #region Public Overrides Methods and Properties

        #region IsRequired

        /// <summary>
        /// Gets a value indicating if the mask is required.
        /// </summary>
        public override bool IsRequired
        {
            get
            {
                return MaskNumberOrSignOptional.IsRequiredConstant;
            }
        }

        #endregion IsRequired

        #region MaskTemplate

        /// <summary>
        /// Gets the template.
        /// </summary>
        public override string MaskTemplate
        {
            get
            {
                return this._maskTemplateConstant;
            }
        }

        #endregion MaskTemplate

        #region Parse

        /// <summary>
        /// Analyses the given string to see of the character falls within its mask 
        /// </summary>
        /// <param name="value">String that has been locked into the masked edit control position.</param>
        /// <returns>ParseResult.</returns>
        public override ParseResult Parse(string value)
        {
            ParseResult result = new ParseResult();

            bool consriderForParsing = !string.IsNullOrEmpty(value);

            // Empty or too-short input is rejected without touching HasValue or NewCharList.
            if (consriderForParsing && value.Length >= this.RequiredValueLength)
            {
                // A minus is accepted only while the position is still empty; a digit may always
                // replace what is there. So "-" can never overwrite an entered digit.
                if (Char.IsNumber(value, 0) || (!this.HasValue && 
                    value[0].ToString().Equals(MaskNumberOrSignOptional.MinusSignSymbol)))
                {
                    result.IsValid = true;

                    this.HasValue = true;
                    // Staged only; the position is not committed until ApplyChanges.
                    this.NewCharList[0] = value[0];

                }
                else
                {
                    result.IsValid = false;
                }
            }
            else
            {
                result.IsValid = false;
            }

            return result;
        }

        #endregion Parse

        #endregion Public Overrides Methods and Properties
    }
}
