/*
 * Supplies the flow designer's editing services over the active flow: selection, deletion,
 * bringing items to front and content bounds, plus the toolbox drag-and-drop path that either
 * links a dropped screen state or scene to the step under the pointer or creates a new step at the
 * drop point. Drop rectangles arrive in input coordinates, and their corner is moved into
 * model-view canvas coordinates before steps are hit-tested. The associate adorner policy is
 * fetched from the container on first need and shared by the move, release, deactivate and cancel
 * handlers. Initialize must be given the surface before focus and thumbnail work, and it
 * subscribes the close handler that Dispose unsubscribes. Steps can open, preview or create view
 * documents, and closing a new view document unlinks the steps tied to it and puts back any
 * backed-up image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Infragistics.Prototypes.Documents.Flows.Adorners.Policies;
using Infragistics.Prototypes.Documents.Flows.Controls;
using Infragistics.Prototypes.Documents.Flows.Toolbars;
using Infragistics.Prototypes.Documents.Flows.Tools;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;

namespace Infragistics.Prototypes.Documents.Flows.Services
{
	public class FlowDesignerServices : DesignerServices
	{
		/// <summary>
		/// Caps used by GetViewSizeForImageBackground when a step image sets the canvas size of a
		/// new view.
		/// </summary>
		private const double MaxScreenSizeWidth = 1280;
		private const double MaxScreenSizeHeight = 1024;
		/// <summary>
		/// Filled on first use by the move, release and deactivate methods, while
		/// ProcessScreenStateDragCancel fetches it again on every call.
		/// </summary>
		private AssociateUIAdornerPolicy _associateUIAdornerPolicy;
		private DataObjectTreeManager _treeManager;

		private readonly FlowEditingTool _mainTool = new FlowEditingTool();

		#region Constructors

		public FlowDesignerServices(Designers.Services.IContainerServices containerServices)
			: base(containerServices)
		{
		}

		#endregion //Constructors

		#region Properties

		#region Public Properties

		public override Dimensions RootModelViewport
		{
			get
			{
				return new Dimensions(); // there is no concrete size for a flow
			}
		}

		public override DataObject EditedDocument
		{
			get { return this.ActiveFlow; }
		}

		public FlowDesignSurface Surface { get; private set; }

		/// <summary>
		/// Null when the model target root is not a Flow, and the members below that use it expect
		/// a Flow.
		/// </summary>
		public Flow ActiveFlow
		{
			get { return this.ModelTargetRoot as Flow; }
		}

		public override DataObjectTree Tree
		{
			get
			{
				if (this._treeManager == null)
				{
					// Resolved once and cached, so later reads return the same manager's tree.
					this._treeManager = this.ContainerServices.GetExportedValue<FlowTreeManager>();
				}
				return this._treeManager.Tree;
			}
		}

		public override MainTool MainTool
		{
			get { return this._mainTool; }
		}

		/// <summary>
		/// Returns the same object as the base property, exposed through the designer container
		/// services type so the typed GetExportedValue calls below can use it.
		/// </summary>
		public new Designers.Services.IContainerServices ContainerServices
		{
			get { return base.ContainerServices; }
		}

		public int FlowToolboxWidth { get; set; }

		#endregion Public Properties

		#endregion //Properties 

		#region Methods

		#region Overridden Methods

		/// <summary>
		/// Returns a value indicating whether the specified data object is valid 
		/// for being contained within this editing context.
		/// </summary>
		/// <param name="obj">The data object.</param>
		public sealed override bool IsValidChild(DataObject obj)
		{
			// AddChild and OnRemoveChild apply the same FlowItem filter.
			return obj is FlowItem;
		}

		public override void SelectAll()
		{
			// The cast picks the sequence overload of Select, and every flow item is selected, not
			// only steps.
			this.SelectionServices.Select((IEnumerable<DataObject>)this.ActiveFlow.Items);
		}

		public override void SelectNone()
		{
			this.SelectionServices.UnselectAll();
		}

		public override void DeleteSelectedElements()
		{
			// As the surface's Delete key: nothing selected deletes nothing, and a done deletion
			// leaves nothing selected.
			if (this.SelectionServices.Selection.Count != 0 && this.DeleteItems(this.SelectionServices.Selection))
				this.SelectionServices.UnselectAll();
		}

		/// <summary>
		/// Objects that are not flow items are ignored without error.
		/// </summary>
		public void AddChild(DataObject obj)
		{
			var flowItem = obj as FlowItem;
			if (flowItem != null)
				this.ActiveFlow.Items.Add(flowItem);
		}

		/// <summary>
		/// Returns true only when the item still belonged to a flow and was deleted, returns false
		/// for an item already detached, and throws for any object that is not a flow item.
		/// </summary>
		public sealed override bool OnRemoveChild(DataObject obj)
		{
			var flowItem = obj as FlowItem;
			if (flowItem != null)
			{
				if (flowItem.Flow != null) //not already deleted
				{
					flowItem.Delete();
					return true;
				}
				return false;
			}
			else throw new ArgumentException("flowItem");
		}

		public override void FocusDesignSurface()
		{
			this.Surface.FocusDesignSurface();
		}

		public override Rect GetContentBounds()
		{
			return ActiveFlow.GetBounds().ToNative();
		}

		/// <summary>
		/// An empty collection returns early and leaves the current front elements as they are.
		/// Otherwise the front set is replaced by the views of the given elements, and elements
		/// with no view are skipped. The root visual must be a FlowPanel.
		/// </summary>
		public sealed override void BringToFront(ICollection<DataObject> elements)
		{
			if (elements.Count == 0)
				return;
			// Get the flow panel.
			var flowPanel = (FlowPanel)this.ModelTargetRootVisual;
			flowPanel.ClearFrontElements();
			foreach (var item in elements)
			{
				var view = this.ModelViewServices.GetViewFor(item);
				if (view != null)
					flowPanel.AddFrontElement(view);
			}
		}

		/// <summary>
		/// Initializes the specified surface.
		/// </summary>
		/// <param name="surface">The surface.</param>
		public void Initialize(FlowDesignSurface surface)
		{
			this.Surface = surface;
			// Paired with the Unsubscribe in Dispose.
			this.EnvironmentServices.EventAggregator.GetEvent<DocumentBeforeClosedEvent>().Subscribe(OnDocumentBeforeClosed);
		}

		/// <summary>
		/// Only the rectangle's top-left corner is transformed, and its width and height are passed
		/// on unchanged. Only the first step found is highlighted, and when no step is found any
		/// current highlight is cleared.
		/// </summary>
		public void ProcessScreenStateMove(Rect rect)
		{
			Point startPosition = this.LayerServices.InputToModelViewCanvasTransformation.Transform(new Point(rect.X, rect.Y));
			rect.X = startPosition.X;
			rect.Y = startPosition.Y;

			var stepsInBounds = ActiveFlow.GetStepsInBounds(rect.ToModel(), true);

			if (this._associateUIAdornerPolicy == null)
				this._associateUIAdornerPolicy = this.ContainerServices.GetExportedValue<AssociateUIAdornerPolicy>();

			var stepInBounds = stepsInBounds.FirstOrDefault();
			if (stepInBounds != null)
			{
				this._associateUIAdornerPolicy.ActivateOnItem(stepInBounds);
			}
			else
			{
				this._associateUIAdornerPolicy.DeactivateCurrentItem();
			}
		}

		public void DeacivateAssociateUIAdorners()
		{
			if (this._associateUIAdornerPolicy == null)
				this._associateUIAdornerPolicy = this.ContainerServices.GetExportedValue<AssociateUIAdornerPolicy>();
			this._associateUIAdornerPolicy.DeactivateCurrentItem();
		}

		/// <summary>
		/// When a step lies under the drop, it is linked to the toolbox item, selected and put into
		/// edit mode inside one transaction. Otherwise a new step is created at the drop point with
		/// the default size from the step design metadata. It is linked before it is added to the
		/// flow, then selected. In both cases the highlight is cleared afterwards.
		/// </summary>
		public void ProcessScreenStateRelease(Rect rect, ToolboxItem toolboxItem)
		{
			Point startPosition = this.LayerServices.InputToModelViewCanvasTransformation.Transform(new Point(rect.X, rect.Y));
			rect.X = startPosition.X;
			rect.Y = startPosition.Y;

			var stepsInBounds = ActiveFlow.GetStepsInBounds(rect.ToModel(), true);

			if (this._associateUIAdornerPolicy == null)
				this._associateUIAdornerPolicy = this.ContainerServices.GetExportedValue<AssociateUIAdornerPolicy>();

			var stepInBounds = stepsInBounds.FirstOrDefault();
			if (stepInBounds != null)
			{
				ExecuteInsideTransaction(SR.TransactionAssociate, () =>
				{
					AssociateStepWithItem(stepInBounds, toolboxItem);
					this.SelectionServices.SelectOnly(stepInBounds);
					this.ControlDesignServices.TryBeginEdit(stepInBounds, true);
				});
			}
			else
			{
				ExecuteInsideTransaction(SR.TransactionAssociate, () =>
				{
					var designMetadata = MetadataReader.GetDesignMetadata(Step.DataTypeInstance);
					// Coordinates are truncated to whole units, so a drop at 120.7 places the step
					// at X 120.
					var step = new Step()
					{
						X = (int) startPosition.X,
						Y = (int) startPosition.Y,
						Width = (int) designMetadata.Width,
						Height = (int) designMetadata.Height
					};
					AssociateStepWithItem(step, toolboxItem);
					ActiveFlow.Items.Add(step);
					this.SelectionServices.SelectOnly(step);
				});
			}
			this._associateUIAdornerPolicy.DeactivateCurrentItem();
		}

		public void ProcessScreenStateDragCancel()
		{
			this._associateUIAdornerPolicy = this.ContainerServices.GetExportedValue<AssociateUIAdornerPolicy>();
			this._associateUIAdornerPolicy.DeactivateCurrentItem();
		}

		/// <summary>
		/// A step with no state shows the deleted-design message instead of opening anything.
		/// </summary>
		public virtual void ActivateStep(Step step)
		{
			if (!step.HasState)
			{
				this.NotificationServices.InformPopup(SR.TheDesignHasBeenDeleted);
				return;
			}

			this.ActivateStep(step.ContentView, step.ContentState);
		}

		public virtual void ActivateStep(DocRef view, string scene)
		{
			// The project is found through the container of the flow's source file, whereas
			// ActivateTransition uses the environment's active project.
			var source = File.GetSource(this.ActiveFlow);
			var project = source.GetContainer<Project>();
			var file = project.GetFile(view, false);

			if (file == null)
			{
				this.NotificationServices.InformPopup(SR.TheDesignHasBeenDeleted);
				return;
			}

			// The scene is passed as the activation argument, and the completion callback does
			// nothing.
			this.EnvironmentServices.OpenAndActivate(file,
				content => { }, scene, true, false);
		}

		public virtual void ActivateTransition(DocRef view, object transition)
		{
			var project = this.EnvironmentServices.ActiveProject;
			var file = project.GetFile(view, false);

			if (file == null)
			{
				this.NotificationServices.InformPopup(SR.DesignBrokenLink);
				return;
			}

			this.EnvironmentServices.OpenAndActivate(file,
				content => { }, transition, true, false);
		}

		public bool DeleteItems(IEnumerable<DataObject> itemsToRemove)
		{
			// Copied once, so the step count and the deletion loop both read the same snapshot of
			// the input, which may be the live selection.
			var toRemove = itemsToRemove.ToList();
			var steps = toRemove.OfType<Step>();
			var allSteps = this.ActiveFlow.Items.OfType<Step>();
			// Counts are compared, not identities. In a flow with three steps, a selection holding
			// all three plus any other items shows the popup and deletes nothing.
			if (steps.Count() == allSteps.Count())
			{
				this.NotificationServices.InformPopup(SR.CannotDeleteAllTheStepsFromAFlow);
				return false;
			}

			ExecuteInsideTransaction(SR.TransactionDelete, () =>
			{
				// Items that are not flow items are skipped, and all deletions form one undoable
				// transaction.
				foreach (var flowItem in toRemove.OfType<FlowItem>().ToArray())
					flowItem.Delete();
			});
			return true;
		}

		public void PreviewStep(Step step)
		{
			if (step.ContentView == null)
				return;

			// The load completes through the callback. A failed load does nothing, and a
			// successful one runs the view from the step's state using the View document type's
			// services.
			this.RepositoryServices.Load(step.ContentView, RepositoryOptions.Tracked,
				result =>
				{
					if (result.Succeeded)
					{
						var view = result.Data.DataObject as View;
						var documentServices = this.ContainerServices.GetExportedValue<Prototypes.Services.IDocumentTypeServices>()
							.GetDocumentServices(DocumentType.View);
						var runner = documentServices.CreateRunner(view, step.ContentState);
						runner.Run();
					}
				});
		}

		/// <summary>
		/// If the step image cannot be loaded, the method returns before any document is created.
		/// The same happens when there is no active project or the project holds loose files.
		/// </summary>
		public void AddNewView(Step step, bool addStepImage = false)
		{
			// Create Page canvas option
			CreatePageDocumentOptions options = null;
			if (addStepImage && step.HasImage)
			{
				var bitmapImage = this.EnvironmentServices.ImageServices.GetBitmapImage(new DocRef(step.ContentImage.Source), step.Flow, this.EnvironmentServices.ActiveProject, false);
				if (bitmapImage == null)
					return;

				// The new view's canvas takes the image size, reduced to fit the screen caps.
				var size = GetViewSizeForImageBackground(bitmapImage);
				options = new CreatePageDocumentOptions()
				{
					CanvasSize = new Dimensions((int)size.Width, (int)size.Height)
				};
			}

			var activeProject = this.EnvironmentServices.ActiveDocument.Project;
			if (activeProject == null || activeProject.IsForLooseFiles)
				return;

			var file = this.EnvironmentServices.CreateNewDocument(activeProject, DocumentType.View,
					RepositoryOptions.Tracked, null, options, false, true);

			// Mark as modified to load the image source
			this.EnvironmentServices.MarkAsModified(((IDocumentEditor)this.EnvironmentServices.ActiveDocument.DocumentEditor).Document.File);

			this.EnvironmentServices.OpenAndActivate(file, result =>
			{
				if (!result.Succeeded)
					return;

				var page = (Page)result.Data;
				// By this point the newly opened view is the active document, so its editor and
				// file are the ones used here.
				var designer = (IDocumentEditor)this.EnvironmentServices.ActiveDocument.DocumentEditor;

				designer.Initialized += (sender, args) =>
				{
					// The thumbnail binder is unbound while the step is changed and bound again
					// afterwards.
					this.Surface.ThumbnailBinder.Unbind();
					// Add image background if required
					if (addStepImage && step.HasImage)
					{
						designer.AddImageBackground(step.ContentImage.Source);
					}

					ExecuteInsideTransaction(SR.TransactionSetScreen, () =>
					{
						// Remove step image
						if (addStepImage && step.HasImage)
						{
							// Moving the image into the backup, rather than only clearing it, lets
							// OnDocumentBeforeClosed put it back.
							step.ContentImageBackup = step.ContentImage; // store the reference for undo
							step.ContentImage = null;
						}
						var flowStep = this.ToVisual(step) as FlowStep;
						if (flowStep != null)
							flowStep.Reset();

						step.ContentView = this.EnvironmentServices.ActiveDocument.File.Content;
						// The step is linked to the view's first scene, so the page must have at
						// least one scene.
						step.ContentState = page.Scenes.First().Id;
					});
					this.Surface.ThumbnailBinder.Bind();
				};
			}, null, true, true);
		}

		protected override void Dispose(bool isDisposing)
		{
			this.EnvironmentServices.EventAggregator.GetEvent<DocumentBeforeClosedEvent>().Unsubscribe(OnDocumentBeforeClosed);
		}

		private void OnDocumentBeforeClosed(DocumentActionEventArgs obj)
		{
			// Only documents flagged as new are handled. Steps linked to the closing document that
			// have no scene, or that hold a backed-up image, are unlinked in one transaction.
			if (obj.Document.IsNew)
			{
				var dissasociateSteps = this.ActiveFlow.Items.OfType<Step>()
					.Where(step => (!step.HasScene || (step.ContentImageBackup != null)) &&
					               (step.HasState && step.ContentView == obj.Document.ContentReference))
					.ToList();
				if (dissasociateSteps.Count > 0)
				{
					ExecuteInsideTransaction(SR.TransactionDissasociate, () =>
					{
						foreach (var step in dissasociateSteps)
						{
							// The image and the scene are read before Dissasociate so they can be
							// applied again after it.
							var image = step.ContentImageBackup; // store image because it can be deleted
							var scene = step.ContentScene; // store scene
							step.Dissasociate();
							if (image != null)
							{
								// re-apply image
								step.ContentImage = image;
								step.ContentScene = scene;
								step.ContentImageBackup = null;
							}
						}
					});
				}
			}
		}

		/// <summary>
		/// Keeps the aspect ratio within 1280 by 1024, using double arithmetic. For example,
		/// 2560x1440 becomes 1280x720 and 1000x2048 becomes 500x1024. For 1600x1600, width-fitting
		/// gives 1280x1280, which is still too tall, so height-fitting gives 1024x1024. Images
		/// within both caps keep their pixel size. The source must be a BitmapSource.
		/// </summary>
		private Size GetViewSizeForImageBackground(ImageSource bitmapImage)
		{
			var width = ((BitmapSource)bitmapImage).PixelWidth;
			var height = ((BitmapSource)bitmapImage).PixelHeight;
			Size size = new Size();
			if (width > MaxScreenSizeWidth)
			{
				size.Width = MaxScreenSizeWidth;
				size.Height = height * MaxScreenSizeWidth / width;

				if (size.Height > MaxScreenSizeHeight)
				{
					size.Height = MaxScreenSizeHeight;
					size.Width = width * MaxScreenSizeHeight / height;
				}
			}
			else if (height > MaxScreenSizeHeight)
			{
				size.Height = MaxScreenSizeHeight;
				size.Width = width * MaxScreenSizeHeight / height;

				if (size.Width > MaxScreenSizeWidth)
				{
					size.Width = MaxScreenSizeWidth;
					size.Height = height * MaxScreenSizeWidth / width;
				}
			}
			else
			{
				size.Width = width;
				size.Height = height;
			}

			return size;
		}

		private void AssociateStepWithItem(Step step, ToolboxItem toolboxItem)
		{
			// This is an exact type test, so any other toolbox item, including a subclass of
			// ScreenStateToolboxItem, is cast to SceneToolboxItem.
			if (toolboxItem.GetType() == typeof (ScreenStateToolboxItem))
			{
				var screenStateToolboxItem = (ScreenStateToolboxItem) toolboxItem;
				step.ContentView = screenStateToolboxItem.ViewId;
				step.ContentState = screenStateToolboxItem.SceneId;
				// A screen state replaces the step's image, while the scene branch below leaves
				// the image as it is.
				step.ContentImage = null;
			}
			else
			{
				var sceneToolboxItem = (SceneToolboxItem) toolboxItem;
				step.ContentSceneHotSpotWidth = (int) sceneToolboxItem.Scene.ThumbnailWidth;
				step.ContentSceneHotSpotHeight = (int) sceneToolboxItem.Scene.ThumbnailHeight;
				step.ContentScene = sceneToolboxItem.Scene.Id;

				// When the scene has no hot spot, the step's state is cleared; otherwise the
				// existing state is kept.
				if (!sceneToolboxItem.Scene.ContainsHotSpot())
					step.ContentState = string.Empty;
			}
		}

		#endregion Overridden Methods

		#endregion
	}
}
