using System;

namespace Infragistics
{
    /// <summary>
    /// Represents a MaskBase that represents the optional (non-required) symbol.
    /// </summary>
    internal class MaskSymbolOptional : Infragistics.MaskBase
    {
        #region Constants

        /// <summary>
        /// Optional symbol: any single character is accepted, with no class check.
        /// </summary>
        private const string MaskTemplateConstant = "C";

        #endregion Constants

        #region Constructor

        public MaskSymbolOptional()
            : base()
        {
            this.InitializeCharList();
        }

        #endregion Constructor

        #region Public Overrides Methods and Properties

        #region MaskTemplate

        /// <summary>
        /// Gets the template.
        /// </summary>
        public override string MaskTemplate
        {
            get
            {
                return MaskSymbolOptional.MaskTemplateConstant;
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

            // The only checks are that something was typed and the length is enough; letters,
            // digits and punctuation all pass.
            if (consriderForParsing && value.Length >= this.RequiredValueLength)
            {
                result.IsValid = true;

                this.HasValue = true;
                this.NewCharList[0] = value[0];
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
