using System;

namespace Infragistics
{
    /// <summary>
    /// Represents a MaskBase that represents the optional (non-required) symbol.
    /// </summary>
    internal class MaskSignOptional : Infragistics.MaskBase
    {
        #region Constants

        private const string MinusSignSymbol = "-";
        private const bool IsRequiredConstant = false;
        /// <summary>
        /// The template is a single control character, code 130, used internally as the mask symbol
        /// for the sign position.
        /// </summary>
        private readonly string _maskTemplateConstant = Convert.ToChar(130).ToString();

        #endregion Constants

        #region Constructor

        public MaskSignOptional()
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
                return MaskSignOptional.IsRequiredConstant;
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

            // Once the position holds a value, every further input is rejected, so the sign can be
            // entered only once until the position is cleared.
            if (consriderForParsing && value.Length >= this.RequiredValueLength && !this.HasValue)
            {
                // Only a minus is accepted; a plus or any digit is invalid here.
                if (value[0].ToString().Equals(MaskSignOptional.MinusSignSymbol))
                {
                    result.IsValid = true;

                    this.HasValue = true;
                    // Staged in NewCharList; ApplyChanges commits it.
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
