using System;

namespace Infragistics
{
    /// <summary>
    /// Represents a MaskBase that represents the optional (non-required) numeric.
    /// </summary>
    internal class MaskNumberOptional : Infragistics.MaskBase
    {
        #region Constants

        /// <summary>
        /// Optional digit: a position that takes one numeric character but may stay empty.
        /// </summary>
        private const string MaskTemplateConstant = "9";

        #endregion Constants

        #region Constructor

        public MaskNumberOptional()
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
                return MaskNumberOptional.MaskTemplateConstant;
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

            // Only the first character is checked; Char.IsNumber also accepts non-ASCII digits,
            // not just 0-9.
            if (consriderForParsing && value.Length >= this.RequiredValueLength && Char.IsNumber(value, 0))
            {
                result.IsValid = true;

                this.HasValue = true;
                // The character is staged in NewCharList; it becomes visible only after
                // ApplyChanges.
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
