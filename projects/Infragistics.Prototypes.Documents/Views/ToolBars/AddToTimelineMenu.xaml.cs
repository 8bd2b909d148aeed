using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// The control that presents menu items to add to the timeline.
    /// </summary>
    public partial class AddToTimelineMenu : UserControl
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public AddToTimelineMenu()
        {
            // Loads the XAML markup for this control; it defines only an empty root grid, so the
            // menu shows no items yet.
            InitializeComponent();
        }

        #endregion // Constructor
    }
}
