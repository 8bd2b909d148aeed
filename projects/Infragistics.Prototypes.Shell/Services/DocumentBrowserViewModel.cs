/*
 * Combines a files view model and a search view model that works on it into one data context.
 * CurrentFile and ResetResults pass straight through to the files view model. Binding and
 * unbinding cascade to both children.
 */
#region

using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Shell.ProjectHome;

#endregion

namespace Infragistics.Prototypes.Shell.Services
{
	using System.Windows;

	public class DocumentBrowserViewModel : ViewModelBase
    {
        #region Constructor
        public DocumentBrowserViewModel()
        {
            // The prototype start point is turned off so it is not shown in this list.
            ProjectHomeFilesViewModel = new ProjectHomeFilesViewModel(null)
                {
                    // we need to turn off the prototype start-point
                    ShowPrototypeStartPoint = false
                };

            // The search model wraps the same files model, so searches filter the results given to
            // ResetResults.
            SearchViewModel = new ProjectHomeSearchViewModel(ProjectHomeFilesViewModel);
        }

        #endregion Constructors

        #region Public properties

        #region CurrentFile
        public File CurrentFile
        {
            get { return this.ProjectHomeFilesViewModel.CurrentFile; }
            set { this.ProjectHomeFilesViewModel.CurrentFile = value; }
        }
        #endregion //CurrentFile

        public ProjectHomeFilesViewModel ProjectHomeFilesViewModel { get; set; }
        public ProjectHomeSearchViewModel SearchViewModel { get; set; }

        #endregion Public properties

        #region Public members

        public void ResetResults(IEnumerable<ProjectFileViewModel> files)
        {
            this.ProjectHomeFilesViewModel.ResetResults(files);
        }
        #endregion Public members

        #region Protected members

        protected override void OnBind()
        {
            base.OnBind();

            // The children are bound after the base class, and OnUnbind below unbinds them before
            // the base class, in reverse order.
            this.ProjectHomeFilesViewModel.Bind();
            this.SearchViewModel.Bind();
        }

        protected override void OnUnbind()
        {
            this.ProjectHomeFilesViewModel.Unbind();
            this.SearchViewModel.Unbind();
            base.OnUnbind();
        }
        #endregion Protected members
    }
}
