using Infragistics.Designers;

namespace Infragistics.Prototypes.Documents.Policies
{
    /// <summary>
    /// Adds nothing to ExplicitPolicy; it exists as its own type.
    /// </summary>
    public class NewEditInPlacePolicy : ExplicitPolicy
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="NewEditInPlacePolicy" /> class.
        /// </summary>
        public NewEditInPlacePolicy()
        {
        }

        #endregion
    }
}
