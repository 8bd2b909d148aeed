/*
 * Runs a view document as an interactive preview on the UI thread. The constructor stores the
 * view, the starting scene and the services, and gets a preview-style renderer. The first call to
 * Run creates and initializes one Preview control. Every call to Run, including the first, then
 * opens that preview. Close does nothing, so the preview instance stays alive for the life of the
 * runner.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Injection;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views.Runner
{
    public class ViewDocumentSilverlightRunner : IDocumentRunner
    {
        private readonly View _view;
        private readonly string _initialSceneId;
        private readonly DataRenderer _renderer;
        private readonly IRepositoryServices _repositoryServices;
        private readonly INotificationServices _notificationServices;
        private readonly IEnvironmentServices _environmentServices;

        /// <summary>
        /// Null until the first Run, and created only inside the UI-thread callback.
        /// </summary>
        private Preview _preview;

        public ViewDocumentSilverlightRunner(View view, string initialSceneId, IDataRenderServices renderServices,
            IRepositoryServices repositoryServices, INotificationServices notificationServices, IEnvironmentServices environmentServices)
        {
            _view = view;
            _initialSceneId = initialSceneId;
            // The renderer is looked up once here and reused for every Run.
            _renderer = renderServices.GetDataRenderer(RenderStyle.Preview);

            _repositoryServices = repositoryServices;
            _notificationServices = notificationServices;
            _environmentServices = environmentServices;
        }

        public void Run()
        {
            UIElementExtensions.RunOnUi(() =>
            {
                // This guard makes Initialize run only once. Later Run calls reopen the same
                // preview with the view, scene and user profile captured on the first run.
                if (_preview == null)
                {
                    _preview = new Preview();
                    _preview.Initialize(_view, _initialSceneId, _renderer, _repositoryServices, _notificationServices, _environmentServices.UserRoot.Profile);
                }

                _preview.OpenPreview();
            }, false);
        }

        public void Close()
        {
            // NOTE: Nothing to close right now.
        }
    }
}
