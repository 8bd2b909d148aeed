/*
 * Runs nested template editing in the view designer. Register adapts Template to IRootContainer,
 * so a template can be edited as a container. EnterEdit pushes a TemplateEditorRootContainer onto
 * a stack, builds a substitute TemplatePage view that holds the template, and adds that view as a
 * new model root over the dimmed previous content. ExitEdit checks and pops the stack, removes
 * that root, reactivates the previous content and restores its opacity. The current container is
 * tracked apart from the stack through SetCurrentContainer, which raises EditEnded and
 * EditStarted. All edits are left when the scene editor moves to another scene or an edited
 * template is no longer in the scene document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.Services
{
	public class TemplateEditorServices
	{
		#region Fields
		private const string TemplateEditViewContentStyle = "TemplateEditViewContentStyle";

		private readonly ViewDesignerServices _services;
		/// <summary>
		/// Nested edits, with the innermost template on top; IsEditingTemplate is true while this
		/// holds any entries.
		/// </summary>
		private readonly Stack<TemplateEditorRootContainer> _editedTemplates;

		/// <summary>
		/// Set only through SetCurrentContainer; ExitEdit requires it to be the same container as
		/// the top of the stack.
		/// </summary>
		private TemplateEditorRootContainer _currentContainer;
		#endregion Fields

		public TemplateEditorServices(ViewDesignerServices services)
		{
		    _services = services;
			_services.SceneEditorServices.EditedStateChanged += OnEditedStateChanged;
			_editedTemplates = new Stack<TemplateEditorRootContainer>();
			_currentContainer = null;
		}

        public Template EditedTemplate
		{
			get
			{
				if (_currentContainer == null) { return null; }
				return _currentContainer.EditedTemplate;
			}
		}

		public Rect TemplateEditBounds
		{
			get
			{
				if (_currentContainer == null) { return Rect.Empty; }
				return _currentContainer.TemplateEditBounds;
			}
		}

		public bool IsEditingTemplate
		{
			get { return _editedTemplates.Count > 0; }
		}

		private bool IsNewTemplate
		{
			get { return _currentContainer != null && _currentContainer.State.IsNewTemplate; }
		}

		/// <summary>
		/// Until this runs, the adapter service has no way to turn a Template into an
		/// IRootContainer for container editing.
		/// </summary>
		public static void Register(ViewDesignerServices services)
		{
			services.AdapterService
				.Adapt<Template>()
				.To<IRootContainer>()
				.With(t => new TemplateEditorRootContainer(t, services));
		}

		#region Public Interface
		public void ResetTemplate(ISharedPart sharedPart)
		{
			_services.SceneEditorServices.ResetTemplate(sharedPart);
		}

		public void EditTemplate(ISharedPart sharedPart)
		{
			this.EditTemplate(sharedPart.Template);
		}

		public void EditTemplate(ITemplatedItemsControl control)
		{
			this.EditTemplate(control.Template);
		}
		
		/// <summary>
		/// The first call ends the current container even when the stack is empty. The loop ends
		/// only when each call pops the stack through ExitEdit, and the assert then expects no
		/// current container.
		/// </summary>
		public void ExitTemplateEdit()
		{
			_services.ContainerEditServices.EndEditCurrentContainer();

			while (_editedTemplates.Count > 0)
			{
				_services.ContainerEditServices.EndEditCurrentContainer();
			}

			DataContract.Assert(_currentContainer == null);
		}
		#endregion //Public Interface

		#region Internal Methods
		#region EnterEdit
		internal void EnterEdit(TemplateEditorRootContainer container)
		{
			// The selection is cleared before the template view replaces the active content, so no
			// outer element stays selected.
			_services.SelectionServices.UnselectAll();
			
			_editedTemplates.Push(container);

			var templateView = this.CreateTemplateEditView(container.State);
			this.AddEditTemplateView(templateView, container.TemplateEditBounds);
		}
		#endregion //EnterEdit

		#region ExitEdit
		internal void ExitEdit(TemplateEditorRootContainer rootContainer, bool selectOriginalItem)
		{
			// Only the current container, which must also be the innermost stacked edit, can be
			// exited; anything else throws.
			if (rootContainer != _currentContainer)
			{
				throw DataContract.RaiseInvalidOperationException("Invalid root container");
			}

            if (rootContainer != _editedTemplates.Peek())
            {
                throw DataContract.RaiseInvalidOperationException("Invalid root container");
            }

			_editedTemplates.Pop();

			TemplateEditState state = rootContainer.State;

			// Reverses the AlwaysOn clipping set by ConfigureEditedTemplateContainer.
			IContainer container = state.EditedTemplate.Content as IContainer;
			if (container != null)
            {
				container.Control.SetClipToParent(ClipToParentOption.Auto);
			}

            // Clearing the layer detaches the template from the substitute view before that view's
            // content is removed as a model root.
            _services.LayerManager.ActiveLayer.Children.Clear();

            _services.ModelServices.RemoveModelRoot(_services.LayerManager.ActiveContent);

            // Reactivates the last remaining root content, which is the outer template view during
            // nested edits or the original view otherwise.
            _services.LayerManager.ActivateBottomLayer(_services.LayerManager.RootContents.Count - 1);
			Content content = _services.LayerManager.RootContents[_services.LayerManager.RootContents.Count - 1];

			UIElement target = _services.ToVisual(content);
			// Undoes the 0.4 opacity applied in AddEditTemplateView.
			target.Opacity = 1;

			_services.SceneEditorServices.EditKeyFrame(_services.SceneEditorServices.CurrentKeyFrame, true);
		}

		internal void ExitEditInteractively()
		{
			// Captured before ExitTemplateEdit clears the current container, since IsNewTemplate
			// and EditedTemplate would then read false and null.
			bool isNewTemplate = this._services.TemplateEditorServices.IsNewTemplate;

			Template template = this._services.TemplateEditorServices.EditedTemplate;

			this._services.TemplateEditorServices.ExitTemplateEdit();

			var templatedControl = template.TemplateOwner as ITemplatedItemsControl;

			// When a new template has content but its owner has no children yet, the owner is
			// selected and a cell is inserted, to the right if allowed, otherwise to the left.
			if (isNewTemplate && template.HasContent() &&
				templatedControl != null &&
				templatedControl.Children.Count == 0)
			{
				_services.SelectionServices.SelectOnly(templatedControl.Control);
				if (_services.ControlDesignServices.CanInsertCell(CellDirections.Right))
				{
					this._services.ControlDesignServices.Insert(CellDirections.Right);
				}
				else if (_services.ControlDesignServices.CanInsertCell(CellDirections.Left))
				{
					this._services.ControlDesignServices.Insert(CellDirections.Left);
				}
			}
		}
		#endregion //ExitEdit

		internal void SetCurrentContainer(TemplateEditorRootContainer container)
		{
			// Setting the same container again raises no events.
			if (_currentContainer == container) { return; }

			if (_currentContainer != null)
			{
				// Cleared before EditEnded fires, so handlers see no edited template; EditStarted
				// then fires only for a non-null container.
				_currentContainer = null;
				NotifyEditEnded();
			}
			
			_currentContainer = container;

			if (_currentContainer != null)
			{
				this.NotifyEditStarted();
			}
		}
		#endregion //Internal Methods

		#region Private Methods
		private void EditTemplate(Template template)
		{
			// Templates added in the current key frame open directly. Otherwise a warning notice
			// may appear first; its OK action turns the prompt off and calls this method again,
			// which then opens the container directly.
			if (_services.SceneEditorServices.WasAddedInCurrentKeyFrame(template))
			{
				_services.ContainerEditServices.EditContainer(template);
			}
			else
			{
				var profile = _services.EnvironmentServices.Profile;
				if (profile.PromptBeforeEditTemplate)
				{
					var metadata = (DesignMetadata)template.TemplateOwner.GetDataType().GetMetadata<ControlDesignMetadata>(true);
					var name = metadata.ControlName;

					_services.ViewDesignerShellServices.AddNotice(
						NotificationArea.ScreenShellNotification,
						SR.TemplateEditorEditTemplateWarningTitle,
						SR.TemplateEditorEditTemplateOnAnotherStateWarningDescription(name),
						template.TemplateOwner,
						NoticeSeverity.Warning,
						true,
						SR.TemplateEditorEditTemplateOnAnotherStateWarningOkLabel,
						() =>
						{
							profile.PromptBeforeEditTemplate = false;

							this.EditTemplate(template);
						});
				}
				else
				{
					_services.ContainerEditServices.EditContainer(template);
				}
			}
		}

		private View CreateTemplateEditView(TemplateEditState state)
		{
			// Create new view to display the template instead of the active view.
			// This prevents a lot of issues while in template edit.
			var sourceView = _services.LayerManager.ActiveContent;

			// The substitute view copies the ids of the owner view, its content and its first
			// layer. Its content is sized to the edit bounds and holds a single layer.
			var templateView = new TemplatePage(sourceView.OwnerView)
			{
				Id = sourceView.OwnerView.Id,
				Content = new Content
				{
					Id = sourceView.Id,
					Style = TemplateEditViewContentStyle,
					Width = (int)state.TemplateEditBounds.Width,
					Height = (int)state.TemplateEditBounds.Height,
					Layers = { new Layer { Id = sourceView.Layers[0].Id } },
				}
			};

			// The file source and document id are copied only when the owner view has them.
			var file = File.GetSource(sourceView.OwnerView);
			if (file != null)
			{
				File.SetSource(templateView, file);
			}

			var docRef = DocRef.GetDocumentId(sourceView.OwnerView);
			if (docRef != null)
			{
				DocRef.SetDocumentId(templateView, docRef);
			}

			SetTemplateViewBackgroundColor(state, templateView);

			ConfigureEditedTemplateContainer(state);

			var layer = templateView.Content.Layers[0];
			// Dropping is disabled on the layer that holds the template.
			layer.SetIsDropSupported(Optional.Get<bool>(false));
			layer.Children.Add(state.EditedTemplate);

			return templateView;
		}

		private void ConfigureEditedTemplateContainer(TemplateEditState state)
		{
			var template = state.EditedTemplate;
			var metadata = _services.ControlDesignServices.GetMetadata(template.Content);
			var direction = metadata.ResizeDirection;
			// ResizeDirection is read as bit flags. Any bit in mask 3 leaves Width as NaN, and any
			// bit in mask 12 leaves Height as NaN; otherwise the size is fixed to the edit bounds.
			// For example, a value of 4 fixes the width and leaves the height NaN.
			template.Width = (((int)direction & 3) != 0) ? double.NaN : (int)state.TemplateEditBounds.Width;
			template.Height = (((int)direction & 12) != 0) ? double.NaN : (int)state.TemplateEditBounds.Height;

			var container = template.Content as IContainer;
			if (container != null)
            {
				container.Control.SetClipToParent(ClipToParentOption.AlwaysOn);
			}
		}

		private void SetTemplateViewBackgroundColor(TemplateEditState state, View templateView)
		{
			var templatedItemsControl = state.EditedTemplate.TemplateOwner;
            var prop = templatedItemsControl.GetDataType().GetProperty("Background");
			// The owner's Background is copied only when that property exists and holds a Color.
			if (prop != null && prop.Type.InstanceType == typeof(System.Windows.Media.Color))
			{
				templateView.Content.Background = (System.Windows.Media.Color)prop.GetValue(templatedItemsControl);
			}
		}

		private void AddEditTemplateView(View templateView, Rect templateEditBounds)
		{
			// The last root content, the view being covered, is dimmed to 0.4 until ExitEdit
			// restores it.
			Content content = _services.LayerManager.RootContents[_services.LayerManager.RootContents.Count - 1];

			UIElement target = _services.ToVisual(content);
			target.Opacity = .4d;

			var host = _services.CreateDesignerHost();
			host.View = templateView;

			// Adding the content as a model root appends it to RootContents, so the index below
			// selects it at layer 0.
			_services.ModelServices.AddAsModelRoot(templateView.Content);

			_services.LayerManager.ActivateContent(_services.LayerManager.RootContents.Count - 1, 0);

			// position content canvas
			UIElement canvas = _services.ToVisual(templateView.Content);
			// The content canvas is placed at the X and Y offset of the edit bounds.
			Canvas.SetLeft(canvas, templateEditBounds.X);
			Canvas.SetTop(canvas, templateEditBounds.Y);
		}

		private void OnEditedStateChanged(object sender, SceneEditorEventArgs e)
		{
			if (IsEditingTemplate)
			{
				// A change of source or target scene ends every nested edit. Otherwise editing
				// ends only if some stacked template is missing from the scene document.
				if (e.OldTargetScene != e.TargetScene || e.OldSourceScene != e.SourceScene)
				{
					ExitTemplateEdit();
				}
				else
				{
					if (_editedTemplates.Any(c => !_services.SceneEditorServices.SceneViewDocument.Contains(c.EditedTemplate)))
					{
						ExitTemplateEdit();
					}
				}
			}
		}
		#endregion //Private Methods

		#region Events
		public event EventHandler<EventArgs> EditStarted;
		private void NotifyEditStarted()
		{
			if (this.EditStarted != null)
			{
				this.EditStarted(this, EventArgs.Empty);
			}
		}

		public event EventHandler<EventArgs> EditEnded;
		private void NotifyEditEnded()
		{
			if (this.EditEnded != null)
			{
				this.EditEnded(this, EventArgs.Empty);
			}
		}
		#endregion //Events

		/// <summary>
		/// A Page that returns the source view's bind scope instead of creating its own.
		/// </summary>
		class TemplatePage : Page
		{
			private readonly View _sourceView;

			public TemplatePage(View sourceView)
			{
				_sourceView = sourceView;
			}

			protected override IBindScope CreateBindScope()
			{
				return _sourceView.BindScope;
			}
		}
	}

	/// <summary>
	/// An immutable record of one template edit: the template, the selection and sub-selection from
	/// before the edit, the edit bounds, and whether the template is new.
	/// </summary>
	public class TemplateEditState
	{
		#region Members
		private readonly Template _editedTemplate;
		private readonly DataObject[] _originalSelection;
		private readonly DataObject _originalSubSelection;
		private readonly Rect _templateEditBounds;
		private readonly bool _isNewTemplate;
		#endregion // Members

		#region Constructor
		public TemplateEditState(Template editedTemplate, DataObject[] originalSelection, DataObject originalSubSelection, Rect templateEditBounds, bool isNewTemplate)
		{
			_editedTemplate = editedTemplate;
			_originalSelection = originalSelection;
			_originalSubSelection = originalSubSelection;
			_templateEditBounds = templateEditBounds;
			_isNewTemplate = isNewTemplate;
		}
		#endregion //Constructor

		#region Properties
		public Template EditedTemplate
		{
			get { return _editedTemplate; }
		}
		
		public DataObject[] OriginalSelection
		{
			get { return _originalSelection; }
		}
		
		public DataObject OriginalSubSelection
		{
			get { return _originalSubSelection; }
		}

		public Rect TemplateEditBounds
		{
			get { return _templateEditBounds; }
		}

		public bool IsNewTemplate
		{
			get { return _isNewTemplate; }
		}
		#endregion //Properties		
	}
}
