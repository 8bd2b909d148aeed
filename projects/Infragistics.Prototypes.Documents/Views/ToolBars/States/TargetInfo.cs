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

        /// <summary>
        /// Gets or sets the full name of the target screen's file (or of the missing screen's reference).
        /// </summary>
        /// <value>The full name.</value>
        public string FullName { get; set; }

        /// <summary>
        /// Gets or sets the screen part file a screen part navigation is defined in.
        /// </summary>
        /// <value>The screen part.</value>
        public File ScreenPart { get; set; }
	}

	/// <summary>
	/// Class implementing async loading of target information.
	/// </summary>
	public class TargetInfoLoader
    {
        private readonly IEnvironmentServices _environmentServices;
        private readonly IRepositoryServices _repositoryServices;
        private readonly IThumbnailServices _thumbnailServices;

        /// <summary>
        /// The loader the designer's container hands out (all three services), or one made outside a designer,
        /// which loads no thumbnails when it is given no <paramref name="thumbnailServices"/>.
        /// </summary>
        public TargetInfoLoader(IEnvironmentServices environmentServices, IRepositoryServices repositoryServices, IThumbnailServices thumbnailServices = null)
        {
            _environmentServices = environmentServices;
            _repositoryServices = repositoryServices;
            _thumbnailServices = thumbnailServices;
        }

        /// <summary>
        /// Asynchronously loads the <see cref="TargetInfo"/> of the target with this loader's services.
        /// </summary>
        public void GetTargetInfo(SceneInstance target, AsyncCallback<TargetInfo> callback)
        {
            GetTargetInfo(_environmentServices, _repositoryServices, _thumbnailServices, target, callback);
        }

        /// <summary>
        /// Asynchronously loads a <see cref="TargetInfo"/> object, using the specified services and target.
        /// </summary>
        /// <param name="services">The view designer services.</param>
        /// <param name="target">The target scene instance.</param>
        /// <param name="callback">The callback.</param>
        public static void GetTargetInfo(ViewDesignerServices services, SceneInstance target, AsyncCallback<TargetInfo> callback)
        {
            GetTargetInfo(services.EnvironmentServices, services.RepositoryServices, services.ThumbnailServices, target, callback);
        }

        private static void GetTargetInfo(IEnvironmentServices environmentServices, IRepositoryServices repositoryServices, IThumbnailServices thumbnailServices, SceneInstance target, AsyncCallback<TargetInfo> callback)
        {
            // The checks run from most to least specific type, and the first match returns, so a
            // navigation, URL or back target is never handled as a plain scene change.
            var navigateTarget = target as NavigateTarget;
            if (navigateTarget != null)
            {
                LoadNavigation(environmentServices, repositoryServices, thumbnailServices, navigateTarget, callback);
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
        		LoadScene(thumbnailServices, target, callback);
        		return;
        	}
        }

		private static void LoadScene(IThumbnailServices thumbnailServices, SceneInstance target, AsyncCallback<TargetInfo> callback)
		{
			// A same-screen state change cannot point at a missing screen, so the error kind is
			// always None here.
			var info = new TargetInfo(TargetKind.ChangeTo);
			var scene = target.Scene;
			info.ErrorKind = ErrorKind.None;
			info.Label = scene.Title;
			info.Title = string.Empty;
		    // The screen is the view that owns the scene, since this kind of transition stays on the
		    // same screen.
		    var view = scene.OwnerView;
		    info.Screen = File.GetSource(view);
			info.Scene = scene;
			var document = DocRef.GetDocumentId(view);

			// The 270 by 201 preview reuses an old thumbnail if there is one and never writes the
			// disk cache.
			if (thumbnailServices != null)
			{
				info.Thumbnail = thumbnailServices.GetThumbnail(document, new ViewThumbnailRenderOptions(scene.Id, null, 270, 201)
				{
					UseOldThumbnailIfAvailable = true,
					UpdateDiskCache = false
				});
			}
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
        private static void LoadNavigation(IEnvironmentServices environmentServices, IRepositoryServices repositoryServices, IThumbnailServices thumbnailServices, NavigateTarget target, AsyncCallback<TargetInfo> callback)
        {
			var info = new TargetInfo(TargetKind.NavigateTo);
            var screen = target.Screen;
            var sceneId = target.ScreenScene;
            // Without an active project, or if the project has no such file, execution falls
            // through to the MissingScreen result below.
            var project = environmentServices.ActiveProject;
            if (project != null)
            {
                // A navigation defined inside a screen part also names the screen part's file.
                var screenPartTarget = target as ScreenPartNavigateTarget;
                if (screenPartTarget != null && screenPartTarget.ScreenPart != null)
                {
                    info.ScreenPart = project.GetFile(screenPartTarget.ScreenPart);
                }
                var file = project.GetFile(screen);
                if (file != null)
                {
                    info.Title = file.NameWithoutExtension;
					info.Screen = file;
					info.FullName = file.FullName;
                    // The screen is loaded detached, and everything below runs when the load
                    // completes.
                    repositoryServices.Load(screen, RepositoryOptions.Detached, result =>
                    {
                	    // The disk cache is refreshed only when the file is closed, so an open,
                	    // possibly edited screen does not overwrite the cached preview.
                	    bool fileIsOpen = environmentServices.IsOpen(file);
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
                                // Passing NaturalSize for both sizes leaves the preview size to the
                                // thumbnail service rather than fixing it as the same-screen
                                // preview does.
                                info.Thumbnail = thumbnailServices == null ? null : thumbnailServices.GetThumbnail(target.Screen, new ViewThumbnailRenderOptions(target.ScreenScene, null, ThumbnailRenderOptions.NaturalSize, ThumbnailRenderOptions.NaturalSize)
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
            info.FullName = screen.FullName;
            if (callback != null)
            {
			    callback.Ok(info);
            }
        }
	}
}
