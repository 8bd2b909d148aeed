using System.Windows.Media;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using System.Linq;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
	/// <summary>
	/// Information about the target states; this class is currently mostly used for navigation.
	/// </summary>
	public class TargetInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TargetInfo"/> class.
        /// </summary>
        /// <param name="kind">The kind.</param>
        public TargetInfo(TargetKind kind)
        {
            this.TargetKind = kind;
        }

        /// <summary>
        /// Gets the kind of this transition.
        /// </summary>
        /// <value>The kind of the transition.</value>
        public TargetKind TargetKind { get; private set; }

        /// <summary>
        /// Gets or sets the thumbnail that represents the target state.
        /// </summary>
        /// <value>The thumbnail.</value>
        public ImageSource Thumbnail { get; set; }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>The label.</value>
        public string Label { get; set; }

        /// <summary>
        /// Gets or sets the secondary title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the error label, displayed in case of error.
        /// </summary>
        /// <value>The error label.</value>
        public string ErrorLabel { get; set; }

        /// <summary>
        /// Gets or sets the kind of error that occurred while resolving this target (missing screen or state), if any.
        /// </summary>
        /// <value>The error kind.</value>
        public ErrorKind ErrorKind { get; set; }

        /// <summary>
        /// Gets or sets the screen for which this transition is defined.
        /// </summary>
        /// <value>The screen.</value>
        public File Screen { get; set; }

        /// <summary>
        /// Gets or sets the target scene.
        /// </summary>
        /// <value>The target.</value>
        public Scene Scene { get; set; }
	}

	/// <summary>
	/// Class implementing async loading of target information.
	/// </summary>
	public class TargetInfoLoader
    {
        private readonly ViewDesignerServices _services;

        /// <summary>
        /// The loader the designer's container hands out, bound to the designer's services.
        /// </summary>
        public TargetInfoLoader(ViewDesignerServices services)
        {
            _services = services;
        }

        /// <summary>
        /// Asynchronously loads the <see cref="TargetInfo"/> of the target with this designer's services.
        /// </summary>
        public void GetTargetInfo(SceneInstance target, AsyncCallback<TargetInfo> callback)
        {
            GetTargetInfo(_services, target, callback);
        }

        /// <summary>
        /// Asynchronously loads a <see cref="TargetInfo"/> object, using the specified services and target.
        /// </summary>
        /// <param name="services">The view designer services.</param>
        /// <param name="target">The target scene instance.</param>
        /// <param name="callback">The callback.</param>
        public static void GetTargetInfo(ViewDesignerServices services, SceneInstance target, AsyncCallback<TargetInfo> callback)
        {
            // The checks run from most to least specific type, and the first match returns, so a
            // navigation, URL or back target is never handled as a plain scene change.
            var navigateTarget = target as NavigateTarget;
            if (navigateTarget != null)
            {
                LoadNavigation(services, navigateTarget, callback);
                return;
            }
            var openUrlTarget = target as UrlTarget;
            if (openUrlTarget != null)
            {
                LoadOpenUrl(openUrlTarget, callback);
                return;
            }
            if (target is BackTarget)
            {
                LoadBack(callback);
                return;
            }
        	// A target that matches no kind and has no scene never invokes the callback, so a
        	// caller waiting on it gets no result.
        	if (target.Scene != null)
        	{
        		LoadScene(services, target, callback);
        		return;
        	}
        }

		private static void LoadScene(ViewDesignerServices services, SceneInstance target, AsyncCallback<TargetInfo> callback)
		{
			// A same-screen state change cannot point at a missing screen, so the error kind is
			// always None here.
			var info = new TargetInfo(TargetKind.ChangeTo);
			var scene = target.Scene;
			info.ErrorKind = ErrorKind.None;
			info.Label = scene.Title;
			info.Title = string.Empty;
		    // The screen is the view being designed, since this kind of transition stays on the
		    // same screen.
		    info.Screen = File.GetSource(services.View);
			info.Scene = scene;
			var document = DocRef.GetDocumentId(services.View);

			// The 270 by 201 preview reuses an old thumbnail if there is one and never writes the
			// disk cache.
			info.Thumbnail = services.ThumbnailServices.GetThumbnail(document, new ViewThumbnailRenderOptions(scene.Id, null, 270, 201)
			{
				UseOldThumbnailIfAvailable = true,
				UpdateDiskCache = false
			});
			callback.Ok(info);
		}

		/// <summary>
		/// Back has no destination to resolve, so only the kind is set and label, title and
		/// thumbnail stay null.
		/// </summary>
		private static void LoadBack(AsyncCallback<TargetInfo> callback)
		{
			var info = new TargetInfo(TargetKind.Back);
			callback.Ok(info);
		}

		private static void LoadOpenUrl(UrlTarget target, AsyncCallback<TargetInfo> callback)
        {
            var info = new TargetInfo(TargetKind.OpenUrl);
            // The URL itself is the label, with no separate title.
            info.Label = target.Url;
            info.Title = string.Empty;
            callback.Ok(info);
        }

        /// <summary>
        /// Unlike the other loaders, this one may report its result later from the repository load
        /// callback rather than before returning.
        /// </summary>
        private static void LoadNavigation(ViewDesignerServices services, NavigateTarget target, AsyncCallback<TargetInfo> callback)
        {
			var info = new TargetInfo(TargetKind.NavigateTo);
            var screen = target.Screen;
            var sceneId = target.ScreenScene;
            // Without an active project, or if the project has no such file, execution falls
            // through to the MissingScreen result below.
            var project = services.EnvironmentServices.ActiveProject;
            if (project != null)
            {
                var file = project.GetFile(screen);
                if (file != null)
                {
                    info.Title = file.NameWithoutExtension;
					info.Screen = file;
                    // The screen is loaded detached, and everything below runs when the load
                    // completes.
                    services.RepositoryServices.Load(screen, RepositoryOptions.Detached, result =>
                    {
                	    // The disk cache is refreshed only when the file is closed, so an open,
                	    // possibly edited screen does not overwrite the cached preview.
                	    bool fileIsOpen = services.EnvironmentServices.IsOpen(file);
                        if (result.Succeeded && result.Data.DataObject is View)
                        {
                            var view = (View)result.Data.DataObject;
                            Scene scene;
                            // An empty scene id means the screen's default state; otherwise the id
                            // must match a state exactly.
                            if (!string.IsNullOrEmpty(sceneId))
                            {
                                scene = view.Scenes.FirstOrDefault(s => s.Id == sceneId);
                            }
                            else
                            {
                                scene = view.DefaultScene;
                            }
                            if (scene != null)
                            {
                                info.Scene = scene;
                                info.ErrorKind = ErrorKind.None;
                                // For example, screen "Login" with state "Error" gives the label
                                // "Login | Error".
                                info.Label = info.Title + " | " + scene.Title;
                                // Passing -1 for both sizes leaves the preview size to the
                                // thumbnail service rather than fixing it as the same-screen
                                // preview does.
                                info.Thumbnail = services.ThumbnailServices.GetThumbnail(target.Screen, new ViewThumbnailRenderOptions(target.ScreenScene, null, -1, -1)
                                                                                          {
                                                                                              UseOldThumbnailIfAvailable = true, 
                                                                                              UpdateDiskCache = !fileIsOpen
                                                                                          });
                            }
                            else
                            {
                                info.Label = string.Empty;
                                info.ErrorKind = ErrorKind.MissingState;
                                // The missing state's id is shown as the error text because no
                                // state title is available.
                                info.ErrorLabel = sceneId;
                            }
                        }
                        else
                        {
                            info.ErrorKind = ErrorKind.MissingScreen;
                            info.Label = string.Empty;
                            // Either the load failed or the file did not hold a view; both count
                            // as a missing screen.
                            info.ErrorLabel = screen.FullName;
                        }
                        if (callback != null)
                        {
							callback.Ok(info);
                        }
                    });
                    return;
                }
            }

            info.ErrorKind = ErrorKind.MissingScreen;
            info.Label = string.Empty;
            // This path does not null-check the screen, so a navigation target without a screen
            // fails here.
            info.ErrorLabel = screen.FullName;
            if (callback != null)
            {
			    callback.Ok(info);
            }
        }
	}
}
