using System;
namespace Infragistics.Prototypes.Documents
{
    /// <summary>
    /// Designates an adorner provider for Deactivation when an Interactive Operation is on progress.
    /// </summary>
    public class DeactivateWhenInteractiveOperationInProgressAttribute : Attribute
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DeactivateWhenInteractiveOperationInProgressAttribute" /> class.
        /// </summary>
        public DeactivateWhenInteractiveOperationInProgressAttribute()
        {
        }

        #endregion
    }
}
