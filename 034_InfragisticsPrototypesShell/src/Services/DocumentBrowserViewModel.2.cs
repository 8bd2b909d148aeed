/*
 * Pairs a files list view model with a search view model that works over that same list. Binding
 * and unbinding cascade to both children, and ResetResults replaces the listed files.
 */
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Shell.ProjectHome;

namespace Infragistics.Prototypes.Shell.Services
{
    public class DocumentBrowserViewModel : ViewModelBase
    {
        public DocumentBrowserViewModel()
        {
            // The files view model gets a null argument and hides the prototype start point.
            this.ProjectHomeFilesViewModel = new ProjectHomeFilesViewModel(null)
                                                 {
                                                     ShowPrototypeStartPoint = false
                                                 };
            this.SearchViewModel = new ProjectHomeSearchViewModel(this.ProjectHomeFilesViewModel);
        }

        public ProjectHomeFilesViewModel ProjectHomeFilesViewModel { get; set; }
        public ProjectHomeSearchViewModel SearchViewModel { get; set; }

        public void ResetResults(System.Collections.Generic.IEnumerable<ProjectFileViewModel> files)
        {
            // Names are shown without extensions and file states are listed, whatever flags each
            // file view model was built with.
            this.ProjectHomeFilesViewModel.ResetResults(files, showNameWithoutExtOnBinding: true, showFileStates: true);
        }

        protected override void OnBind()
        {
            base.OnBind();

            this.ProjectHomeFilesViewModel.Bind();
            this.SearchViewModel.Bind();
        }

        protected override void OnUnbind()
        {
            // Children are unbound before the base, the reverse of OnBind's order.
            this.ProjectHomeFilesViewModel.Unbind();
            this.SearchViewModel.Unbind();

            base.OnUnbind();
        }
    }
}
