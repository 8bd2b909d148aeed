namespace Infragistics
{
    /// <summary>
    /// Represents a MaskBase that represents the required alphanumeric.
    /// </summary>
    internal class MaskAlphanumericRequired : Infragistics.MaskAlphanumericOptional
    {
        #region Constants

        /// <summary>
        /// Required alphanumeric: the parse rules are inherited from the optional form; only the
        /// template and IsRequired differ.
        /// </summary>
        private const string MaskTemplateConstant = "A";
        private const bool IsRequiredConstant = true;

        #endregion Constants

        #region Public Overrides Methods and Properties

        #region IsRequired

        /// <summary>
        /// Gets a value indicating if the mask is required.
        /// </summary>
        public override bool IsRequired
        {
            get
            {
                return MaskAlphanumericRequired.IsRequiredConstant;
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
                return MaskAlphanumericRequired.MaskTemplateConstant;
            }
        }

        #endregion MaskTemplate

        #endregion Public Overrides Methods and Properties  
    }
}
