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
            // Loads the XAML markup for this control: a button for each entry of its ItemsMenuViewModel.
            InitializeComponent();
        }

        #endregion // Constructor
    }
}
