/*
 * A user control whose view model is its DataContext when that is a ProjectHomeFacetViewModel;
 * Unbind sets the DataContext to null, detaching its bindings.
 */
using System.Windows.Controls;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public partial class ProjectHomeFacet : UserControl
    {
        public ProjectHomeFacet()
        {
            this.InitializeComponent();
        }

        internal ProjectHomeFacetViewModel ViewModel
        {
            get
            {
                return this.DataContext as ProjectHomeFacetViewModel;
            }
        }

        public void Unbind()
        {
            this.DataContext = null;
        }

    }
}
