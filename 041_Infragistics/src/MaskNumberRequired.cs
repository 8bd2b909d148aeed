namespace Infragistics
{
    /// <summary>
    /// Represents a MaskBase that represents the numeric.
    /// </summary>
    internal class MaskNumberRequired : Infragistics.MaskNumberOptional
    {
        #region Constants

        /// <summary>
        /// Required digit: inherits the digit-only Parse of the optional form and differs only in
        /// template and IsRequired.
        /// </summary>
        protected const string MaskTemplateConstant = "#";
        private const bool IsRequiredConstant = true;

        #endregion Constants
        
        #region Constructor

        public MaskNumberRequired()
            : base()
        {
            // The base constructor has already called InitializeCharList, so this second call just
            // resets the list again.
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
                return MaskNumberRequired.IsRequiredConstant;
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
                return MaskNumberRequired.MaskTemplateConstant;
            }
        }

        #endregion MaskTemplate

        #endregion Public Overrides Methods and Properties         
    }
}
