/*
 * Fills a transition target's view model in place with its label, title, screen and scene, and
 * records an error kind when the target can't be resolved. GetTargetInfo picks the loader from the
 * view model's type. Same-screen state changes and URL targets are filled immediately. Navigation
 * targets get their file details first; the scene, label and error kind are set only when the
 * repository load reports its result.
 */
using System.Linq;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{ 
	/// <summary>
	/// Class implementing loading of transition targets.
	/// </summary>
	public static class TransitionTargetLoader
    {
        /// <summary>
        /// Loads a <see cref="TargetViewModel"/> object, using the specified services and target.
        /// </summary>
        /// <param name="services">The view designer services.</param>
        /// <param name="target">The target scene instance.</param>
        public static void GetTargetInfo(ViewDesignerServices services, TargetViewModel target)
        {
            // Only these three view model types are handled; any other target is left unchanged.
            var navigateTarget = target as NavigateViewModel;
            if (navigateTarget != null)
            {
                LoadNavigation(services, navigateTarget);
                return;
            }
            var openUrlTarget = target as OpenUrlViewModel;
            if (openUrlTarget != null)
            {
                LoadOpenUrl(openUrlTarget);
                return;
            }
            var sceneViewModel = target as StateViewModel;
			if (sceneViewModel != null)
			{
				LoadScene(services, sceneViewModel);
			}
        }

		private static void LoadScene(ViewDesignerServices services, StateViewModel target)
		{
			var scene = target.SceneTarget.Scene;
			target.ErrorKind = ErrorKind.None;
			target.Label = scene.Title;
			target.Title = string.Empty;
			// The screen is the source file of the services' current View, not a file looked up in
			// the project.
			target.Screen = File.GetSource(services.View);
			target.Scene = scene;
		}

		private static void LoadOpenUrl(OpenUrlViewModel target)
        {
            target.ErrorKind = ErrorKind.None;
            target.Label = target.UrlTarget.Url;
            target.Title = string.Empty;
        }

        /// <summary>
        /// The screen's file comes from the active project, and its view is then loaded detached
        /// from the repository to find the target scene.
        /// </summary>
        private static void LoadNavigation(ViewDesignerServices services, NavigateViewModel target)
        {
            var screen = target.NavigateTarget.Screen;
            var sceneId = target.NavigateTarget.ScreenScene;
            var project = services.EnvironmentServices.ActiveProject;

			if (screen != null && project != null)
            {
                var file = project.GetFile(screen);
                if (file != null)
                {
                    // These are set before the load, so they stay set even when the load fails,
                    // and later labels are built from Title.
                    target.Title = file.NameWithoutExtension;
					target.Screen = file;
					target.FullName = file.FullName;
					services.RepositoryServices.Load(screen, RepositoryOptions.Detached, result =>
					{
						if (result.Succeeded && result.Data.DataObject is View)
						{
							var view = (View)result.Data.DataObject;
							Scene scene;
							// An empty scene id means the screen's default scene is used.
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
								target.Scene = scene;
								target.ErrorKind = ErrorKind.None;
								// For example, Title "Login" and scene title "Main" give the label
								// "Login | Main".
								target.Label = target.Title + " | " + scene.Title;
							}
							else
							{
                                // The screen exists but has no scene with that id, so the label
                                // falls back to the screen title.
                                target.ErrorKind = ErrorKind.MissingState;
                                target.Label = target.Title;
							}
						}
						else
						{
                            target.ErrorKind = ErrorKind.MissingScreen;
                            target.Label = target.Title;
						}
					});
					return;
                }
            }

            // Reached when the screen or the active project is null, or when the project has no
            // file for the screen.
            target.ErrorKind = ErrorKind.MissingScreen;
            target.Label = target.Title;
			target.FullName = screen != null ? screen.FullName : string.Empty;
        }
	}
}
