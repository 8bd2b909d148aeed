/*
 * State-flow view model for the view designer: it builds its flow from the scene editor's view,
 * content file, scene graph and source and current scenes, then keeps it in step with edits. While
 * bound, scene and transition add or remove events only set a flag. When an undoable transaction
 * ends, the flow is rebuilt if that flag is set, and otherwise only its thumbnails are refreshed.
 * Dropping a dragged state onto another state re-roots the dragged scene. A change of edited state
 * updates the current target and source.
 */
using System;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
	public class ViewDesignerStatesFlowViewModel : StatesFlowBoundViewModel, IDragEnabledStateFlow
	{
		/// <summary>
		/// Set by graph events and cleared at the end of the next undoable transaction, so several
		/// changes in one transaction cause one rebuild.
		/// </summary>
		private bool _graphChanged;
		private StateViewModel _draggedState;

		/// <summary>
		/// The transition target builder comes from the container; RefreshFlow runs here so the
		/// flow exists before the first bind.
		/// </summary>
		public ViewDesignerStatesFlowViewModel(ViewDesignerServices services, bool showSingleStateInfoBox = false) 
      : base(services.ViewDocumentServices, 
      services.EnvironmentServices,
      services.ThumbnailServices,
      services.ContainerServices.GetExportedValue<TransitionTargetBuilder>(),
      services.SceneEditorServices.View, 
      services.EnvironmentServices.GetContentFile(services.SceneEditorServices.View), 
      services.SceneEditorServices.SceneGraph, 
      services.SceneEditorServices.SourceScene, 
      services.SceneEditorServices.CurrentScene)
		{
			Services = services;
			DropOver = new DelegateCommand<StateViewModel>(OnSetStateRoot);
			ShowSingleStateInfoBox = showSingleStateInfoBox;
			this.RefreshFlow();
		}

		public ViewDesignerServices Services { get; set; }
		public DelegateCommand<StateViewModel> DropOver { get; set; }
		public bool IsDragging { get { return !(DraggedState == null); } }

		public StateViewModel DraggedState
    {
      get
      {
        return _draggedState;
      }
      set
      {
        var prevState = this._draggedState;
        var newState = value;

        // Listing IsDragging, IsHighlightPathEnabled and ZIndex tells views to re-read those
        // values whenever the dragged state changes.
        this.SetValue<StateViewModel>(ref _draggedState, value, new[] { "DraggedState", "IsDragging", "IsHighlightPathEnabled", "ZIndex" });

        // Both the old and the new state re-raise IsDragged, so the previous one loses its dragged
        // look.
        if(prevState != null)
        {
          prevState.RaisePropertyChanged("IsDragged");
        }

        if(newState != null)
        {
          newState.RaisePropertyChanged("IsDragged");
        }
      }
    }

    protected override SceneInstance CurrentSceneInstance
    {
      get
      {
        // Resolved on every read from the scene editor, so it follows the editor's current scene
        // rather than the one given at construction.
        return this.Services.SceneEditorServices.GetSceneInstance(this.Services.SceneEditorServices.CurrentScene);
      }
    }

    protected override SceneInstance SourceSceneInstance
    {
      get
      {
        return this.Services.SceneEditorServices.GetSceneInstance(this.Services.SceneEditorServices.SourceScene);
      }
    }
    protected override void OnBind()
		{
			base.OnBind();
			// Cleared on bind so graph changes from an earlier binding don't force a rebuild.
			_graphChanged = false;

			this.Services.SceneEditorServices.SceneAdded += OnGraphChanged;
			this.Services.SceneEditorServices.SceneRemoved += OnGraphChanged;
			this.Services.SceneEditorServices.TransitionAdded += OnGraphChanged;
			this.Services.SceneEditorServices.TransitionRemoved += OnGraphChanged;

      this.Services.SceneEditorServices.EditedStateChanged += OnEditedStateChanged;

			this.Services.SceneEditorServices.ScreenPartInvalidated += OnScreenPartInvalidated;
			this.Services.UndoRedoServices.Ended += OnTransactionEnded;
		}

    protected override void OnUnbind()
		{
			base.OnUnbind();

			// Each handler added in OnBind is removed here, so the services stop calling back into
			// this view model.
			this.Services.SceneEditorServices.SceneAdded -= OnGraphChanged;
			this.Services.SceneEditorServices.SceneRemoved -= OnGraphChanged;
			this.Services.SceneEditorServices.TransitionAdded -= OnGraphChanged;
			this.Services.SceneEditorServices.TransitionRemoved -= OnGraphChanged;

			this.Services.SceneEditorServices.EditedStateChanged -= OnEditedStateChanged;

			this.Services.SceneEditorServices.ScreenPartInvalidated -= OnScreenPartInvalidated;
			this.Services.UndoRedoServices.Ended -= OnTransactionEnded;
		}

		private void OnGraphChanged(object sender, EventArgs e)
		{
			_graphChanged = true;
		}

		private void OnTransactionEnded(object sender, UndoableTransactionEndedEventArgs e)
		{
			// Transactions that don't affect the undo/redo stack are ignored.
			if (e.AffectsUndoRedoStack)
			{
				if(_graphChanged)
				{
					_graphChanged = false;
					RefreshFlow();
					return;
				}

				// Thumbnails are not refreshed while a state label is being updated, and the
				// refresh result is discarded.
				if (!IsUpdatingStateLabel)
				{
					RefreshThumbnails(true,
						result => {});
				}
			}
		}

    private void OnEditedStateChanged(object sender, SceneEditorEventArgs e)
    {
      // The update is scheduled through RunOnUi rather than called directly.
      new Action(UpdateCurrentTargetAndSource).RunOnUi(true);
    }

    private void OnScreenPartInvalidated(object sender, EventArgs e)
    {
      // A screen-part invalidation rebuilds the flow at once instead of waiting for the
      // transaction to end.
      RefreshFlow();
    }

    private void OnSetStateRoot(StateViewModel obj)
	{
		// DraggedState must be non-null when DropOver fires; otherwise this line throws.
		Scene drag = DraggedState.Scene;
		Scene dest = obj.Scene;
		// The drop is applied only when the two scenes differ, SceneGraph reports neither IsBaseOf
		// nor IsAncestorOf for the dragged scene and the target, and the dragged scene has an
		// empty BasedOn; any other drop does nothing.
		if (drag != dest && !SceneGraph.IsBaseOf(drag, dest)) //Don't let child be ancestor
		{	
			if(!SceneGraph.IsAncestorOf(drag, dest)) //Don't let descendant be ancestor, i.e. drop on breadcrumb
			{
				if (string.IsNullOrEmpty(drag.BasedOn))
				{
					Services.SceneEditorServices.SetStateRoot(drag, dest);
				}
			}
		}
	}
}
}
