namespace Infragistics
{
    /// <summary>
    /// Represents a MaskBase that represents the required symbol.
    /// </summary>
    internal class MaskSymbolRequired : Infragistics.MaskSymbolOptional
    {
        #region Constants

        /// <summary>
        /// Required symbol: same any-character Parse as the optional form, with IsRequired true.
        /// </summary>
        private const string MaskTemplateConstant = "&";
        private const bool IsRequiredConstant = true;

        #endregion Constants

        #region Constructor

        public MaskSymbolRequired()
            : base()
        {
            // The base constructor has already reset the list; this call repeats it.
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
                return MaskSymbolRequired.IsRequiredConstant;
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
                return MaskSymbolRequired.MaskTemplateConstant;
            }
        }

        #endregion MaskTemplate

        #endregion Public Overrides Methods and Properties
    }
}
