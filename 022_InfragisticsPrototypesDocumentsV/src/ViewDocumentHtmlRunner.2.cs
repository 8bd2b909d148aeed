/*
 * Shows a view in a native preview window. Run resolves the view's document reference, derives a
 * file name, folder and file from it, and opens the window sized to the view's content with the
 * stored state. It then passes on two display settings from the profile. Close shuts the window.
 */
using System.IO;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views
{
    /// <summary>
    /// Defines an IDocumentRunner that just runs the current document in a html page.
    /// </summary>
    public class ViewDocumentHtmlRunner : IDocumentRunner
    {
        private readonly IEnvironmentServices _environmentServices;
        private readonly Model.Views.View _view;
        private readonly string _state;

        public ViewDocumentHtmlRunner(Model.Views.View view, string state, IEnvironmentServices environmentServices)
        {
            _environmentServices = environmentServices;
            _view = view;
            // A null state becomes empty, so the preview always receives a string.
            _state = state ?? string.Empty;
        }

        public void Run()
        {
            var docRef = DocRef.GetDocumentId(_view);

            string fileName, path, file;

            // With no RootPath, all three values come from Source. For example, "docs/home.view"
            // gives fileName "home", path "docs" and file "home.view". With a RootPath, path is
            // that root and file is Source unchanged.
            if (string.IsNullOrEmpty(docRef.RootPath))
            {
                // Use Me.Source to identify root path and file name
                fileName = Path.GetFileNameWithoutExtension(docRef.Source);
                path = Path.GetDirectoryName(docRef.Source);
                file = Path.GetFileName(docRef.Source);
            }
            else
            {
                // use the custom path 
                fileName = Path.GetFileNameWithoutExtension(docRef.Source);
                path = docRef.RootPath;
                file = docRef.Source;
            }

            // The window size is the content viewbox's actual width and height.
            Dimensions sceneSize = _view.Content.Viewbox.ActualSize;
            NativeExtensions.ShowPreviewWindow(sceneSize.Width, sceneSize.Height, fileName, path, file, _state);
            // send the display setting values before we show them
            NativeExtensions.SetShowAnnotations(_environmentServices.Profile.ShowNotes);
            NativeExtensions.SetShowHighlight(_environmentServices.Profile.HighlightInteractions);
        }

        /// <summary>
        /// Closes the native preview window.
        /// </summary>
        public void Close()
        {
            NativeExtensions.ClosePreviewWindow();
        }
    }
}
