namespace Infragistics
{
    /// <summary>
    /// Represents a MaskBase that represents the change in to lower case.
    /// </summary>
    internal class MaskToLowerCase : Infragistics.MaskToUpperCase
    {
        #region Constants

        /// <summary>
        /// "&lt;" switches the following masks to lower case; every other property comes from the
        /// upper-case marker.
        /// </summary>
        private const string MaskTemplateConstant = "<";

        #endregion Constants

        #region Public Overrides Methods and Properties

        #region MaskTemplate

        /// <summary>
        /// Gets the template.
        /// </summary>
        public override string MaskTemplate
        {
            get
            {
                return MaskToLowerCase.MaskTemplateConstant;
            }
        }

        #endregion MaskTemplate

        #endregion Public Overrides Methods and Properties
    }
}
