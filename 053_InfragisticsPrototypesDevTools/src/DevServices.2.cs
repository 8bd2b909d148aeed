/*
 * Exposes developer utilities over the shell, environment, resource cache and logging services,
 * most of them one-line pass-throughs. The main work is AddSnapshots: on the active view designer
 * it makes sure a hidden placeholder image and a toggle icon exist in the first scene. It then
 * visits every other scene, waits for a snapshot of each to be written to the project's assets
 * folder, and points the image at that file. The scene being edited beforehand is restored at the
 * end, and TakeSnapshot turns the designer's snapshot callback into an awaitable task.
 */
namespace Infragistics.Prototypes.DevTools
{
	using System;
	using System.Linq;
	using System.Threading.Tasks;
	using System.Windows;
	using Infragistics.Models.Data;
	using Infragistics.Prototypes.Documents;
	using Infragistics.Prototypes.Documents.Services;
	using Infragistics.Prototypes.Documents.Views;
	using Infragistics.Prototypes.Documents.Views.Services;
	using Infragistics.Prototypes.Extensions.Events;
	using Infragistics.Prototypes.Model;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Controls;
	using Infragistics.Prototypes.Model.Views.Interactions;
	using Infragistics.Prototypes.Services;
	using Infragistics.UX.Logging;
	
	public class DevServices
	{
		public DevServices(
			IShellServices shellServices,
			IEnvironmentServices environmentServices,
			IResourceCache resourcesCache,
			LogServices logServices)
		{
			this._shellServices = shellServices;
			this._environmentServices = environmentServices;
			this._resourcesCache = resourcesCache;
			this._logServices = logServices;
		}

		public Profile UserProfile
		{
			get
			{
				return _environmentServices.Profile;
			}
		}

		public IEventAggregator EventAggregator
		{
			get
			{
				return _environmentServices.EventAggregator;
			}
		}

		public void AddLogWriter(ILogWriter writer)
		{
			_logServices.AddWriter(writer);
		}

		public void UpdateProfile(Func<Profile, bool> update)
		{
			_environmentServices.UpdateProfile(update);
		}

		public void ClearResourcesCache()
		{
			_resourcesCache.Purge();
		}

		/// <summary>
		/// Returns without changes when the active editor is not a ViewDesigner or its file has no
		/// project. Because it is async void, callers cannot await it; the scene restoring steps
		/// run only after every snapshot has completed.
		/// </summary>
		public async void AddSnapshots()
		{
			var designer = this._shellServices.ActiveDocumentEditor as ViewDesigner;

			if (designer == null)
			{
				return;
			}

			Project project = designer.Document.File.GetProject();

			if (project == null)
			{
				return;
			}

			ViewDesignerServices services = designer.DesignerControl.DesignServices;

			ViewDesignSurface surface = designer.Surface;

			// Kept so the user's current scene can be made current again once the snapshots are
			// done.
			Scene oldScene = services.SceneEditorServices.CurrentScene;

			// The placeholder and toggle are looked up and inserted while the first scene is being
			// edited.
			services.SceneEditorServices.EditScene(services.View.Scenes[0]);

			// Add placeholder image
			//
			Image image;

			// Existing elements are found by name and reused, so running this again does not
			// insert a second image or icon.
			DataObjectTreeNode imageNode = FindByName("designtime_image", services);

			if (imageNode == null)
			{
				image = new Image { IsVisible = false, Name = "designtime_image" };

				surface.InsertControl(image, false);
			}
			else
			{
				image = (Image)imageNode.Model;
			}

			// Add button to show snapshot
			//
			Icon icon;

			DataObjectTreeNode iconNode = FindByName("designtime_image_toggle", services);

			if (iconNode == null)
			{
				icon = new Icon { Opacity = 0.1, Name = "designtime_image_toggle", IsVisible = false };

				surface.InsertControl(icon, false);

				services.ExecuteInsideTransaction("[dev] eye",
					() => icon.CatalogId = "Eye");

				// Creates a scene triggered by clicking the icon and labelled with the icon's
				// name; the snapshot loop skips scenes whose title contains that name.
				services.SceneEditorServices.NewScene(icon, Control.ClickEvent, null, null, null, false, Control.ClickEvent, 0, "designtime_image_toggle");

				// Made after the click scene is created: the placeholder becomes visible and the
				// icon's opacity rises from 0.1 to 0.8.
				services.ExecuteInsideTransaction("[dev] setters",
					() =>
						{
							image.IsVisible = true;

							icon.Opacity = 0.8;
						});
			}
			else
			{
				icon = (Icon)iconNode.Model;
				// An existing toggle is hidden while snapshots are taken and shown again once the
				// loop ends.
				services.ExecuteInsideTransaction("[dev] show icon", () => icon.IsVisible = false);
			}

			await AddSnapshots(image, icon, project.AssetsFolderPath, services, designer, services.View.Scenes);

			// The first scene is made current again before the icon is shown, so that change is
			// made in that scene.
			services.SceneEditorServices.EditScene(services.View.Scenes[0], null);

			services.ExecuteInsideTransaction("[dev] show icon", () => icon.IsVisible = true);

			services.SceneEditorServices.EditScene(oldScene, null);
		}

		/// <summary>
		/// Scenes are processed one at a time: each is made current, and the loop waits for its
		/// snapshot before moving on. Each pass sets the same image's source while that scene is
		/// being edited.
		/// </summary>
		private async Task AddSnapshots(
			Image image,
			Icon icon,
			string assetsFolderPath,
			ViewDesignerServices services,
			ViewDesigner designer,
			DataCollection<Scene> scenes)
		{
			for (int i = 0; i < scenes.Count; i++)
			{
				Scene scene = scenes[i];

				// Skips scenes such as the click scene created for the toggle, whose title holds
				// the icon's name.
				if (scene.Title.Contains(icon.Name))
				{
					continue;
				}

				services.SceneEditorServices.EditScene(scene);

				// Take a snapshot
				string path = await TakeSnapshot(designer, assetsFolderPath);

				// On main thread now
				//
				services.ExecuteInsideTransaction("[dev] set image",
					() =>
						{
							// Only the file name is kept and prefixed with "assets/", so a
							// snapshot path ending in "shot.png" becomes "assets/shot.png".
							image.SourcePath = new DocRef("assets/" + System.IO.Path.GetFileName(path));

							services.BringToFront(image);

							// Run after the image is brought forward, so the icon ends up above
							// the placeholder.
							services.BringToFront(icon);
						});
			}
		}

		/// <summary>
		/// The task completes when the designer invokes the callback with the saved path; the image
		/// argument of the callback is ignored.
		/// </summary>
		public static Task<string> TakeSnapshot(ViewDesigner designer, string folder)
		{
			var tcs = new TaskCompletionSource<string>();

			designer.TakeSnapshot(folder, true, (path, img) => tcs.SetResult(path));

			return tcs.Task;
		}

		/// <summary>
		/// Walks the designer tree, including a node whose model name matches and descending into
		/// the others, and returns the first match or null. Every node's model is cast to
		/// ViewElement.
		/// </summary>
		private static DataObjectTreeNode FindByName(string name, ViewDesignerServices services)
		{
			return services.Tree.GetNodes(
				node =>
				((ViewElement)node.Model).Name == name ?
					DataObjectTree.VisitingCriteria.Include
					: DataObjectTree.VisitingCriteria.Descend).FirstOrDefault();
		}

		public void CollectGarbage()
		{
			GC.Collect();
		}

		/// <summary>
		/// Injected through the constructor and never reassigned.
		/// </summary>
		private readonly IShellServices _shellServices;
		private readonly IEnvironmentServices _environmentServices;
		private readonly IResourceCache _resourcesCache;
		private readonly LogServices _logServices;
	}
}
