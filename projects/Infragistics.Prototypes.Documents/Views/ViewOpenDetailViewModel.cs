/*
 * Base view model for the open-detail panel of a view document: it builds a non-renamable state
 * flow for the document's default scene and raises Opened with the file and the chosen scene's id
 * when a state is selected. The flow is built in the constructor and again on every bind, and each
 * rebuild unbinds and drops the previous flow first. Target view models come from a nested builder
 * whose factories share the thumbnail service and pass null for the other dependencies.
 */
using System;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views
{
  public abstract class ViewOpenDetailViewModel : StatePickerViewModel, IDocumentOpenDetailViewModel
  {
    private readonly IDocumentServices _documentServices;
    private readonly IEnvironmentServices _environmentServices;
    private readonly IRepositoryServices _repositoryServices;
    private readonly IThumbnailServices _thumbnailServices;
    private readonly Model.IDocument _document;
    private DelegateCommand _close;
    private DelegateCommand _closing;
    private bool _isClosing;

    protected ViewOpenDetailViewModel(IDocumentServices documentServices, IEnvironmentServices environmentServices, IRepositoryServices repositoryServices, IThumbnailServices thumbnailServices, Model.IDocument document)
    {
      _documentServices = documentServices;
      _environmentServices = environmentServices;
      _repositoryServices = repositoryServices;
      _thumbnailServices = thumbnailServices;
      _document = document;
      // Built at construction, so StateFlowViewModel is set before the first bind.
      RefreshFlow();
    }

    public string FileName
    {
      get
      {
        // Requires the document to have a File; the name is shown without its extension.
        return _document.File.NameWithoutExtension;
      }
    }

    public DelegateCommand Close
    {
      get
      {
        return _close;
      }
      set
      {
        this.SetValue<DelegateCommand>(ref _close, value, "Close");
      }
    }

    public DelegateCommand Closing
    {
      get
      {
        return _closing;
      }
      set
      {
        this.SetValue<DelegateCommand>(ref _closing, value, "Closing");
      }
    }

    public bool IsClosing
    {
      get
      {
        return _isClosing;
      }
      set
      {
        this.SetValue<bool>(ref _isClosing, value, "IsClosing");
      }
    }

    protected override void OnBind()
    {
      base.OnBind();
      // Each bind builds a fresh flow from the document's current content.
      RefreshFlow();
    }

    protected override void OnUnbind()
    {
      base.OnUnbind();
    }

    private void RefreshFlow()
    {
      // The previous flow is unbound before being replaced, so it stops reacting to changes.
      if(this.StateFlowViewModel != null)
      {
        this.StateFlowViewModel.Unbind();
        this.StateFlowViewModel = null;
      }
      // The document content must be a View; any other type makes this cast throw.
      var view = (Model.Views.View)_document.Content;
      var sceneGraph = new SceneGraph(view);
      // Source and current scene are both the view's default scene; renaming, the single-state
      // info box and the current-target indicator are all turned off.
      var stateFlowViewModel = new StatesFlowBoundViewModel(_documentServices, _environmentServices, _thumbnailServices, new OpenDetailTransitionTargetBuilder(_environmentServices, _repositoryServices, _thumbnailServices), view, _document.File, sceneGraph, sceneGraph.View.DefaultScene, sceneGraph.View.DefaultScene) { AreItemsRenamable = false
                                                                                                                                                                                                                                                                                , ShowSingleStateInfoBox = false
                                                                                                                                                                                                                                                                                , ShowCurrentTargetIndicator = false
                                                                                                                                                                                                                                                                                , TargetStateAlertText = SR.StatesFlowCurrentState };
      // The flow is refreshed before Bind so it is populated, and SelectState is wired afterwards.
      stateFlowViewModel.RefreshFlow();
      stateFlowViewModel.Bind();
      stateFlowViewModel.SelectState = new DelegateCommand<StateSelectedEventArgs>(this.OnSelectState);
      this.StateFlowViewModel = stateFlowViewModel;
    }

    private void OnSelectState(StateSelectedEventArgs obj)
    {
      // The selection is read from the flow's SelectedState, not from the event argument.
      var targetViewModel = this.StateFlowViewModel.SelectedState;

      if (targetViewModel != null && targetViewModel.Scene != null)
      {
        // Nothing is raised when no state or scene is selected or when Opened has no subscribers.
        if (this.Opened != null)
        {
          this.Opened(this, new OpenDetailEventArgs(_document.File, targetViewModel.Scene.Id));
        }
      }
    }

    public event EventHandler<OpenDetailEventArgs> Opened;
    

    /// <summary>
    /// Builds targets with a new TargetInfoLoader; each factory makes a new view model per call,
    /// passing null for the first and third arguments of the state view models.
    /// </summary>
    private class OpenDetailTransitionTargetBuilder : TransitionTargetBuilder
    {
      public OpenDetailTransitionTargetBuilder(IEnvironmentServices environmentServices, IRepositoryServices repositoryServices, IThumbnailServices thumbnailServices)
      :base(new TargetInfoLoader(environmentServices, repositoryServices), 
            () => new StateThumbViewModel(null, thumbnailServices, null), 
            () => new StateLabelViewModel(null, thumbnailServices, null), 
            () => new SwitchToStateViewModel(null, thumbnailServices, null), 
            () => new NavigateViewModel(thumbnailServices), 
            () => new ScreenPartNavigateViewModel(thumbnailServices), 
            () => new OpenUrlViewModel(), 
            () => new BackTargetViewModel())
      {

      }
    }
  }
}
