using System.IO;

#if SILVERLIGHT
using System.Windows.Browser;
#endif
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;


namespace Infragistics.Prototypes.Documents.Views
{
    /// <summary>
    /// Represents runnable document runner for ViewDocumentHtmlHandler
    /// </summary>
    public class ViewDocumentHtmlRunner : IDocumentRunner
    {
        /// <summary>
        /// Profile services.
        /// </summary>
        private readonly IProfileServices _profileServices;


        /// <summary>
        /// View to run.
        /// </summary>
        private readonly View _view;


        /// <summary>
        /// State to switch to.
        /// </summary>
        private readonly string _state;


        /// <summary>
        /// Initialize a new instance of ViewDocumentHtmlRunner.
        /// </summary>
        /// <param name="view">View to run.</param>
        /// <param name="state">State to switch to.</param>
        /// <param name="profileServices">Profile services.</param>
        public ViewDocumentHtmlRunner(View view, string state, IProfileServices profileServices)
        {
            _profileServices = profileServices;
            _view = view;
            _state = state ?? string.Empty;
        }
                

        /// <summary>
        /// Run the document.
        /// </summary>
        public void Run()
        {
            var id = DocRef.GetDocumentId(_view);
            string projectName;
            string projectPath;
            string htmlFile;

            if (string.IsNullOrEmpty(id.RootPath))
            {
                projectName = Path.GetFileNameWithoutExtension(id.Source);
                projectPath = Path.GetDirectoryName(id.Source);
                htmlFile = Path.GetFileName(id.Source);
            }
            else
            {
                projectName = Path.GetFileNameWithoutExtension(id.Source);
                projectPath = id.RootPath;
                htmlFile = id.Source;
            }

            var size = _view.Content.Viewbox.ActualSize;

            NativeExtensions.ShowPreviewWindow(size.Width, size.Height, projectName, projectPath, htmlFile, _state);
            var profile = _profileServices.GetProfile();
            NativeExtensions.SetShowAnnotations(profile.ShowNotes);
            NativeExtensions.SetShowHighlight(profile.HighlightInteractions);
        }


        /// <summary>
        /// Close the runnable.
        /// </summary>
        public void Close()
        {
            NativeExtensions.ClosePreviewWindow();
        }
    }
}
