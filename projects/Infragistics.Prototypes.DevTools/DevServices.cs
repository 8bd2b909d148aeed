/*
 * Developer tools that act on the shell's active document: profile and log access, resource
 * purging, scene navigation, scene snapshot generation, and an overlay that compares the rendered
 * view with reference thumbnails from a comparison server. The constructor subscribes to
 * active-document changes, and each change runs UpdateActiveEditor. That method detaches handlers
 * from the previous editor and attaches them to the new one once it is initialized. The overlay
 * (_thumbCompare with its notice _thumbCompareNotice) is rebuilt when the toggle, the edited scene
 * or the editor changes, and its scale follows the viewport zoom. Document edits are relayed
 * through ActiveDocumentModified only while it has at least one handler.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.Licensing;
using Infragistics.Prototypes.Services.Share;
using Infragistics.UX.Logging;
using Point = System.Windows.Point;

namespace Infragistics.Prototypes.DevTools
{
	public class DevServices
	{
		private readonly IShellServices _shellServices;
		private readonly IRepositoryServices _repositoryServices;
		private readonly IEnvironmentServices _environmentServices;
		private readonly IResourceCache _resourcesCache;
		private readonly LogServices _logServices;
		private readonly ILicensingViewModel _licensingViewModel;
		private readonly IShellStartupServices _shellStartupServices;
		private readonly IShareOperationChannel _shareOperationChannel;
		private bool _showHtmlThumbCompare;
		private double _thumbCompareOpacity;
		/// <summary>
		/// The overlay view model and the notice that hosts it are created together in
		/// ShowHtmlThumbsCompare and cleared together in ClearHtmlThumbsCompare.
		/// </summary>
		private ThumbComparerNoticeViewModel _thumbCompare;
		private IDesignerNotice _thumbCompareNotice;
		/// <summary>
		/// Backing delegate for ActiveDocumentModified; null means no handlers, and that state
		/// decides whether the active document's change events are hooked.
		/// </summary>
		private EventHandler<EventArgs> _activeDocumentModified;
		/// <summary>
		/// Editor tracked through active-document changes; the overlay and event hookups use this
		/// one, while several public commands read the shell's ActiveDocumentEditor directly.
		/// </summary>
		private IDocumentEditor _currentActiveEditor;

		public DevServices(IShellServices shellServices, IRepositoryServices repositoryServices, IEnvironmentServices environmentServices, IResourceCache resourcesCache, LogServices logServices, ILicensingViewModel licensingViewModel, IShellStartupServices shellStartupServices, IShareOperationChannel shareOperationChannel)
		{
			_shellServices = shellServices;
			_repositoryServices = repositoryServices;
			_environmentServices = environmentServices;
			_resourcesCache = resourcesCache;
			_logServices = logServices;
			_licensingViewModel = licensingViewModel;
			_shellStartupServices = shellStartupServices;
			_shareOperationChannel = shareOperationChannel;

			Profiling.StartSession();

			// Goes through the property so the field leaves its default of 0; no overlay exists
			// yet, so only the field changes.
			ThumbCompareOpacity = .8;
			// The toggle is still false here, so this runs ClearHtmlThumbsCompare, which returns
			// at once because no editor is tracked yet.
			RefreshShowHtmlThumbCompare();

			EventAggregator.GetEvent<ActiveDocumentChangedEvent>().Subscribe(OnActiveDocumentChanged);
		}

		public IShareOperationChannel ShareOperationChannel
		{
			get { return _shareOperationChannel; }
		}

		public ILicensingViewModel LicensingViewModel
		{
			get { return _licensingViewModel; }
		}

		public Profile UserProfile
		{
			get { return _environmentServices.Profile; }
		}

		public IEventAggregator EventAggregator
		{
			get { return _environmentServices.EventAggregator; }
		}

		public double ThumbCompareOpacity
		{
			get { return _thumbCompareOpacity; }
			set
			{
				if (_thumbCompareOpacity != value)
				{
					_thumbCompareOpacity = value;
					// A live overlay is updated in place; otherwise the stored value is used when
					// the next overlay is built.
					if (_thumbCompare != null) _thumbCompare.Opacity = _thumbCompareOpacity;
				}
			}
		}

		public bool ShowHtmlThumbCompare
		{
			get { return _showHtmlThumbCompare; }
			set
			{
				if (_showHtmlThumbCompare != value)
				{
					_showHtmlThumbCompare = value;
					// Builds or removes the overlay immediately for the tracked editor.
					RefreshShowHtmlThumbCompare();
				}
			}
		}

		public event EventHandler<EventArgs> ActiveDocumentModified
		{
			add
			{
				// Only the change from no handlers to one hooks the document, so its events are
				// attached once no matter how many handlers are added.
				bool isFirstHandler = _activeDocumentModified == null;
				_activeDocumentModified += value;
				if (isFirstHandler) SubscribeToActiveDocumentModified();
			}
			remove
			{
				_activeDocumentModified -= value;
				// Once the last handler is gone, the document's events are unhooked so no relay
				// runs with nobody listening.
				if (_activeDocumentModified == null) UnsubscribeToActiveDocumentModified();
			}
		}

		/// <summary>
		/// Wraps the callback-based designer snapshot in a Task that completes with the saved file
		/// path; the image argument of the callback is ignored, and the task never completes if the
		/// callback never fires.
		/// </summary>
		public static Task<string> TakeSnapshot(ViewDesigner designer, string folder)
		{
			TaskCompletionSource<string> tcs = new TaskCompletionSource<string>();
			designer.TakeSnapshot(folder, true, (path, img) => tcs.SetResult(path));
			return tcs.Task;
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

		public void InvalidateScreenParts()
		{
			// Only ViewDesigner editors have scenes; any other editor makes this a no-op.
			var designer = _shellServices.ActiveDocumentEditor as ViewDesigner;
			if (designer == null) return;
			var services = designer.DesignerControl.DesignServices;
			// Collects the template reference of every ScreenPartInstance in the scene view
			// document so all of them are invalidated in one call.
			var screenParts = services.SceneEditorServices.SceneViewDocument.GetObjects<ScreenPartInstance>().Select(t => t.TemplateReference).ToArray();
			services.SceneEditorServices.InvalidateScreenParts(screenParts);
		}

		public void ClearHtmlThumbsCompare()
		{
			var designer = _currentActiveEditor as ViewDesigner;
			if (designer == null) return;
			var services = designer.DesignerControl.DesignServices;

			// The notice is removed from the shell first, then the view model is unbound, and both
			// references are dropped so a later call does nothing.
			if (_thumbCompareNotice != null)
			{
				services.ViewDesignerShellServices.RemoveNotice(_thumbCompareNotice);
				_thumbCompareNotice = null;
				_thumbCompare.Unbind();
				_thumbCompare = null;
			}
		}

		public void ShowHtmlThumbsCompare()
		{
			var designer = _currentActiveEditor as ViewDesigner;
			if (designer == null) return;
			var services = designer.DesignerControl.DesignServices;

			const string OracleServer = "http://uitests.example/compare/";
			// Prefixes are tried in array order, and the first one found anywhere in the file's
			// full name wins.
			var SourcePrefix = new[] { @"Dropbox\QE\Testbeds\", @"samples\testbeds\" };

			var name = services.File.FullName;
			var pair = SourcePrefix.Select(p => new { Index = name.IndexOf(p), Prefix = p }).FirstOrDefault(p => p.Index != -1);
			// If no prefix matches, nothing is built and any existing overlay stays as it is.
			if (pair != null)
			{
				var path = name.Substring(pair.Index + pair.Prefix.Length);
				var ext = Path.GetExtension(path);
				// Trace: "...\samples\testbeds\Home\Basic\Synergy.xig" gives path
				// "Home\Basic\Synergy.xig". Each segment is URI-escaped and joined with '/', the
				// extension text is replaced with "%23" (an escaped '#') plus the scene id, and
				// ".png" is appended, so scene "S1" gives "Home/Basic/Synergy%23S1.png".
				var state = services.SceneEditorServices.CurrentScene.Id;

				//State-ful snapshot path, e.g.:
				//    Home/Basic/Synergy.xig#CurAsset Load.png	(scene named "CurAsset Load" )
				//    Home/Basic/Synergy.xig#CurSceneTitle.png	(scene id "CurSceneTitle" )
				string pathWithState = string.Join("/", path.Replace('\\', '/').Split('/').Select(Uri.EscapeDataString))
					.Replace(ext, "%23" + state) + ".png";

				// Ensures the path starts with the "Html Player" folder in escaped form (%20 for
				// the space).
				if (!pathWithState.StartsWith("Html%20Player/"))
					pathWithState = "Html%20Player/" + pathWithState;

				// Removes the previous overlay so only one notice exists at a time.
				ClearHtmlThumbsCompare();
				// The current and oracle images share the same relative path under "currents/" and
				// "oracles/". Scale turns the zoom percentage into a factor, e.g. 150 becomes 1.5.
				_thumbCompare = new ThumbComparerNoticeViewModel
				{
					CurrentUri = new Uri(OracleServer + "currents/" + pathWithState),
					OracleUri = new Uri(OracleServer + "oracles/" + pathWithState),
					RelativeTo = services.ToVisual(services.SceneView.Content),
					Opacity = _thumbCompareOpacity,
					Scale = services.ViewportServices.Zoom / 100.0
				};
				// The returned handle is kept because RemoveNotice needs it in
				// ClearHtmlThumbsCompare.
				_thumbCompareNotice = services.ViewDesignerShellServices.AddNotice(NotificationArea.Surface, _thumbCompare);
			}
		}

		public bool OpenState(string id)
		{
			var designer = _shellServices.ActiveDocumentEditor as ViewDesigner;
			if (designer == null) return false;
			var services = designer.DesignerControl.DesignServices;

			// Prefix match on id or title; the first scene in collection order wins, and an empty
			// id matches the first scene.
			var scene = services.View.Scenes.FirstOrDefault(s => s.Id.StartsWith(id) || s.Title.StartsWith(id));
			if (scene != null)
			{
				services.SceneEditorServices.EditScene(scene);
				return true;
			}
			return false;
		}

		public void OpenHelpWindow()
		{
			// Asks for the first-time intro with Required set, through the shell's own event
			// aggregator.
			this._shellServices.EventAggregator.GetEvent<FirstTimeIntroEvent>().Publish(new FirstTimeIntroEventArgs() { Required = true });
		}

		public async void AddSnapshots()
		{
			var designer = _shellServices.ActiveDocumentEditor as ViewDesigner;
			if (designer == null) return;
			// A project is required because snapshots are written to its assets folder.
			var project = designer.Document.File.GetProject();
			if (project == null) return;

			var services = designer.DesignerControl.DesignServices;
			var surface = designer.Surface;

			//Save scene to restore selection when done 
			Scene originalScene = services.SceneEditorServices.CurrentScene;
			// The helper controls are looked up and inserted while the first scene is being
			// edited.
			services.SceneEditorServices.EditScene(services.View.Scenes[0]);

			//Create or reuse image
			var imageNode = FindByName("designtime_image", services);
			Image image;
			if (imageNode == null)
			{
				image = new Image { IsVisible = false, Name = "designtime_image" };
				// The image is created hidden and named so FindByName can reuse it on later runs.
				surface.InsertAutopositionedControl(image, false, false);
			}
			else
			{
				image = (Image)imageNode.Model;
			}

			//Create or reuse icon 
			var toggleNode = FindByName("designtime_image_toggle", services);
			Icon icon;
			if (toggleNode == null)
			{
				icon = new Icon { Opacity = .1, Name = "designtime_image_toggle", IsVisible = false };
				surface.InsertAutopositionedControl(icon, false, false);
				services.ExecuteInsideTransaction("[dev] eye", () => icon.CatalogId = "Eye");
				// Creates a scene triggered by the icon's ClickEvent and named after the icon. The
				// setters transaction that follows makes the image visible and raises the icon's
				// opacity.
				services.SceneEditorServices.NewScene(icon, Control.ClickEvent, null, null, null, false, Control.ClickEvent, 0, "designtime_image_toggle");
				services.ExecuteInsideTransaction("[dev] setters", () =>
				{
					image.IsVisible = true;
					icon.Opacity = .8;
				});
			}
			else
			{
				icon = (Icon)toggleNode.Model;
				services.ExecuteInsideTransaction("[dev] show icon", () => icon.IsVisible = false);
			}

			//Make sure we have a named handle to the icon
			var iconId = ObjectReference.Build(icon);

			//Produce snapshots by iterating amongst each scene in the project, taking the designer's root snapshot and assigning it to the image, then clicking on the icon
			await AddSnapshots(image, icon, project.AssetsFolderPath, services, designer, services.View.Scenes);

			// Returns to the first scene before the final transaction, which resolves the icon
			// through its reference rather than the local variable.
			services.SceneEditorServices.EditScene(services.View.Scenes[0]);

			services.ExecuteInsideTransaction("[dev] show icon", () => ((Icon)services.SceneEditorServices.Get(iconId)).IsVisible = true);
			// Restores the scene that was being edited before the run started.
			services.SceneEditorServices.EditScene(originalScene);
		}

		private async Task AddSnapshots(Image image, Icon icon, string assetsFolderPath, ViewDesignerServices services, ViewDesigner designer, DataCollection<Scene> scenes)
		{
			for (int i = 0; i < scenes.Count; i++)
			{
				var scene = scenes[i];

				//Don't take snapshots of ourselves
				if (scene.Title.Contains(icon.Name)) continue;

				services.SceneEditorServices.EditScene(scene);

				string path = await TakeSnapshot(designer, assetsFolderPath);

				var iconId = ObjectReference.Build(icon);
				var imageId = ObjectReference.Build(image);

				services.ExecuteInsideTransaction("[dev] set image", () =>
				{
					// Image and icon are looked up again through their references inside the
					// transaction instead of reusing the passed instances.
					image = services.SceneEditorServices.Get(imageId) as Image;
					image.SourcePath = new DocRef("assets/" + Path.GetFileName(path));
					ZOrderActions.BringToFront(services, image);
					ZOrderActions.BringToFront(services, services.SceneEditorServices.Get(iconId));
				});
			}
		}

		public void CollectGarbage()
		{
			GC.Collect();
		}

		public void RedoStartup()
		{
			_shellStartupServices.Startup(true);
		}

		public string GetSerializedActiveDocument()
		{
			if (_environmentServices.ActiveDocument != null)
			{
				var content = _environmentServices.ActiveDocument.Content;
				if (content != null)
				{
					// The repository serializes the content into an in-memory writer, and its text
					// is returned; the result is null when there is no active document or it has
					// no content.
					var wr = new StringWriter();
					_repositoryServices.SaveToStream(content, wr);
					return wr.ToString();
				}
			}
			return null;
		}

		public bool PreviousState()
		{
			ViewDesigner designer = _shellServices.ActiveDocumentEditor as ViewDesigner;
			if (designer == null) return false;
			var services = designer.DesignerControl.DesignServices;

			Scene curScene = services.SceneEditorServices.CurrentScene;
			DataCollection<Scene> scenes = services.SceneEditorServices.View.Scenes;
			int index = scenes.IndexOf(curScene);

			// An index of 0 (first scene) or -1 (current scene not in the list) leaves the scene
			// unchanged and returns false.
			if (index > 0)
			{
				services.SceneEditorServices.EditScene(scenes[index - 1]);
				return true;
			}

			return false;
		}

		public bool NextState()
		{
			ViewDesigner designer = _shellServices.ActiveDocumentEditor as ViewDesigner;
			if (designer == null) return false;
			var services = designer.DesignerControl.DesignServices;

			Scene curScene = services.SceneEditorServices.CurrentScene;
			DataCollection<Scene> scenes = services.SceneEditorServices.View.Scenes;
			int index = scenes.IndexOf(curScene);

			// If the current scene is not found, the index is -1, and with at least one scene -1 <
			// Count - 1 holds, so scenes[0] is opened.
			if (index < scenes.Count - 1)
			{
				services.SceneEditorServices.EditScene(scenes[index + 1]);
				return true;
			}

			return false;
		}

		private static DataObjectTreeNode FindByName(string name, ViewDesignerServices services)
		{
			// Matching nodes are visited; other nodes are skipped but their children are searched.
			// The first match in traversal order is returned, or null if none. A node whose Model
			// is not a ViewElement throws InvalidCastException.
			return services.Tree.GetNodes(node => (((ViewElement)node.Model).Name == name ? DataObjectTree.VisitingCriteria.Visit : DataObjectTree.VisitingCriteria.IgnoreSelfAndVisitChildren)).FirstOrDefault();
		}

		private void RefreshShowHtmlThumbCompare()
		{
			if (_showHtmlThumbCompare)
				ShowHtmlThumbsCompare();
			else
				ClearHtmlThumbsCompare();
		}

		private void SubscribeToActiveDocumentModified()
		{
			// Hooks the owner document of the tracked editor's content, and only while
			// ActiveDocumentModified has handlers.
			IDocument document = _currentActiveEditor != null ? _currentActiveEditor.Document.Content as IDocument : null;
			if (document != null && _activeDocumentModified != null)
				SubscribeToDocumentModified(_environmentServices.GetOwnerDocument(document));
		}

		private void UnsubscribeToActiveDocumentModified()
		{
			IDocument document = _currentActiveEditor != null ? _currentActiveEditor.Document.Content as IDocument : null;

			if (document != null)
			{
				var ownerDocument = _environmentServices.GetOwnerDocument(document);
				// Disposed owner documents are skipped, since their events are no longer unhooked.
				if (ownerDocument != null && !ownerDocument.IsDisposed)
					UnsubscribeToDocumentModified(ownerDocument);
			}
		}

		private void UpdateActiveEditor(IDocumentEditor editor)
		{
			// The old editor is detached before the field is replaced, because the unsubscribe and
			// unconfigure helpers read _currentActiveEditor.
			if (_currentActiveEditor != null)
			{
				_currentActiveEditor.Initialized -= OnDesignerInitialized;
				UnsubscribeToActiveDocumentModified();
				UnConfigureDesigner();
			}

			_currentActiveEditor = editor;

			if (_currentActiveEditor != null)
			{
				SubscribeToActiveDocumentModified();
				// Configuration needs an initialized editor; otherwise it waits for the
				// Initialized event, which is unhooked again when the editor changes.
				if (_currentActiveEditor.IsInitalized)
					ConfigureDesigner();
				else
					_currentActiveEditor.Initialized += OnDesignerInitialized;
			}
		}

		private void ConfigureDesigner()
		{
			RefreshShowHtmlThumbCompare();
			var designer = _currentActiveEditor as ViewDesigner;
			if (designer != null)
			{
				var services = designer.DesignerControl.DesignServices;
				services.SceneEditorServices.EditedStateChanged += OnEditedStateChanged;
				services.ViewportServices.ViewportChanged += OnViewportChanged;
			}
		}

		private void UnConfigureDesigner()
		{
			// Matches ConfigureDesigner, which attaches these handlers only after initialization,
			// and skips designers whose services are already disposed.
			if (_currentActiveEditor != null && _currentActiveEditor.IsInitalized)
			{
				var designer = _currentActiveEditor as ViewDesigner;
				if (designer != null && !designer.DesignerControl.DesignServices.IsDisposed)
				{
					var services = designer.DesignerControl.DesignServices;
					services.SceneEditorServices.EditedStateChanged -= OnEditedStateChanged;
					services.ViewportServices.ViewportChanged -= OnViewportChanged;
					ClearHtmlThumbsCompare();
				}
			}
		}

		private void OnActiveDocumentChanged(ActiveDocumentChangedEventArgs obj)
		{
			// The event arguments are ignored; the shell's current editor is read instead.
			UpdateActiveEditor(_shellServices.ActiveDocumentEditor);
		}

		private void OnDesignerInitialized(object sender, EventArgs e)
		{
			ConfigureDesigner();
		}

		private void OnViewportChanged(object sender, ViewportChangedEventArgs e)
		{
			// Keeps the overlay aligned with the canvas when the zoom changes, e.g. 200 becomes a
			// scale of 2.0.
			if (_thumbCompare != null)
				_thumbCompare.Scale = e.NewZoom / 100.0;
		}

		private void SubscribeToDocumentModified(DataDocument document)
		{
			document.CollectionChanged += OnDocumentModified;
			document.PropertyChanged += OnDocumentModified;
		}

		private void UnsubscribeToDocumentModified(DataDocument document)
		{
			if (!document.IsDisposed)
			{
				document.CollectionChanged -= OnDocumentModified;
				document.PropertyChanged -= OnDocumentModified;
			}
		}

		private void OnDocumentModified(object sender, EventArgs e)
		{
			// Collection and property changes are forwarded as one event, with this instance as
			// sender and empty arguments.
			if (_activeDocumentModified != null) _activeDocumentModified(this, EventArgs.Empty);
		}

		private void OnEditedStateChanged(object sender, SceneEditorEventArgs e)
		{
			// The overlay URI includes the scene id, so a scene change rebuilds it for the new
			// scene.
			RefreshShowHtmlThumbCompare();
		}
	}
}
