using System.Windows.Controls;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// The class for the <see cref="XamPivotGrid"/> <see cref="HiddenAxisChooser"/>.
    /// </summary>
    public class HiddenAxisChooser : Dropdown
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="HiddenAxisChooser"/> class.
        /// </summary>
        public HiddenAxisChooser()
        {
            // Replaces the key set by the Dropdown constructor, which has already run, so the
            // HiddenAxisChooser style is used instead.
            this.DefaultStyleKey = typeof(HiddenAxisChooser);
        }
        #endregion
    }
}
