using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Services.Notices;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using TransactionEndedEventArgs = Infragistics.Models.Data.Transactions.UndoableTransactionEndedEventArgs;

namespace Infragistics.Prototypes.Documents.Views
{
    public class ViewDesignerControlBoundViewModel : ViewDesignerControlViewModel
    {
        #region editingSceneData

        private class EditingSceneData
        {
            public Scene EditingScene { get; set; }
            public SceneTransition EditingTransition { get; set; }
        }

        #endregion

        #region constructors

        public ViewDesignerControlBoundViewModel(ViewDesignerServices services, StatePhaseEditor phaseEditor, IShellServices shellservices)
        {
            _shellservices = shellservices;
            _invalidatePending = true;
            Services = services;
            IsScreenPart = Services.File.IsScreenPart;
            TimelineViewModel = new StatePhaseEditorBoundViewModel(services, phaseEditor);
            phaseEditor.PropertyEditor.MetadataService = services.Surface.Container.GetExportedValue<Infragistics.Models.PropertyEditor.IMetadataService>();
            AddOpeningAnimation += new DelegateCommand(OnAddOpeningAnimation);
            ShowExplorer += new DelegateCommand(OnShowExplorer);
            HideExplorer += new DelegateCommand(OnHideExplorer);
            CloseExplorer += new DelegateCommand(OnCloseExplorer);
            ShowPreviewForAnimations += new DelegateCommand(OnShowPreviewForAnimations);
            HidePreviewForAnimations += new DelegateCommand(OnHidePreviewForAnimations);
            HidePreview += new DelegateCommand(OnHidePreview);
            ToggleStatesExplorer += new DelegateCommand(OnToggleStatesExplorer);
            EditState += new DelegateCommand<SceneTransition>(OnEditState);
            EditTrigger += new DelegateCommand<SceneTransition>(OnEditTrigger);
            PreviewFromPreviousState += new DelegateCommand(OnPreviewFromPrevious);
            PreviewFromStart += new DelegateCommand(OnPreviewFromStart);
            PreviewFromCurrentState += new DelegateCommand(OnPreviewFromCurrent);
            PreviewFromHome += new DelegateCommand(OnPreviewFromHome);
            SelectState += new DelegateCommand<StateSelectedEventArgs>((args) =>
                {
                    TargetViewModel target = args.Target;
                    if (target != null && target.ErrorKind == ToolBars.States.ErrorKind.None)
                    {
                        if (target.Transition == null || Services.SceneEditorServices.CanEdit(target.Transition))
                        {
                            OnEditState(target.Transition);
                        }
                    }
                });
            DeleteState += new DelegateCommand<StatesDeletedEventArgs>((args) =>
                                                                           {
                                                                               var transitions = args.RemovedItems.OfType<TargetViewModel>().SelectMany(GetAllTransitions);
                                                                               OnStateDeleted(transitions);
                                                                           });
            GoBackState += new DelegateCommand(OnGoBackState);
            GoForwardState += new DelegateCommand(OnGoForwardState);
            StatesToExport += new DelegateCommand<StatesToExportEventArgs>(OnStateExported);
            

            IsTimelineEnabled = true;
            TimelineViewModel.InvalidActionsRemoved += TimelineViewModelOnInvalidActionsRemoved;
        }

        #endregion

        #region properties

        public bool PreviousStateEnabled
        {
            get { return VisitedStatesCurrentIndex > 0; }
        }

        public bool NextStateEnabled
        {
            get { return VisitedStatesCurrentIndex < _visitedStates.Count - 1; }
        }

        public string PreviousStateName
        {
            get
            {
                if (!PreviousStateEnabled)
                    return string.Empty;

                var targetScene = _visitedStates[VisitedStatesCurrentIndex - 1];

                if (targetScene.EditingTransition != null)
                    return targetScene.EditingTransition.TargetScene.Title;

                return targetScene.EditingScene.Title;
            }
        }

        public string NextStateName
        {
            get
            {
                if (!NextStateEnabled)
                    return string.Empty;

                var targetScene = _visitedStates[VisitedStatesCurrentIndex + 1];

                if (targetScene.EditingTransition != null)
                    return targetScene.EditingTransition.TargetScene.Title;

                return targetScene.EditingScene.Title;
            }
        }

        public int VisitedStatesCurrentIndex
        {
            get { return _visitedStatesCurrentIndex; }
            set
            {
                _visitedStatesCurrentIndex = value;
                RaisePropertyChanged("VisitedStatesCurrentIndex");
            }
        }

        public bool IsExplorerVisible
        {
            get { return !IsExplorerMinimized && StatesPreviewVisible; }
        }

        public bool IsSourceThumbnailEnabled
        {
            get { return _isSourceThumbnailEnabled; }
            set
            {
                if (SetValue(ref _isSourceThumbnailEnabled, value, "IsSourceThumbnailEnabled"))
                {
                    if (SourceState != null && _invalidatePending)
                    {
                        SourceState.InvalidateThumbnail();
                    }
                }
            }
        }

        #endregion

        #region methods

        #region public

        public void DisableTimeline()
        {
            TimelineViewModel.Unbind();
            IsSourceThumbnailEnabled = false;
        }

        public void EnableTimeline()
        {
            TimelineViewModel.Bind();
            IsSourceThumbnailEnabled = true;
        }

        #endregion

        #region notice helpers

        public override IDesignerNotice AddNotice(string title, string description, ViewElement relativeTo,
                                       NoticeSeverity severity, string checkBoxText = null, bool dismissOnInteraction = false,
                                       string okLabel = null, string okButton = null, Action okAction = null,
                                       Action<ViewDesignerNoticeViewModel> onDismissAction = null,
                                       bool showCloseButton = true, ImageSource image = null)
        {
            var notice = new Infragistics.Prototypes.Documents.Views.Services.Notices.ViewDesignerNoticeViewModel
            {
                Description = description,
                CheckBoxText = checkBoxText,
                OkLabel = okLabel,
                Ok = new DelegateCommand(okAction)
            };
            return AddNotice(relativeTo, severity, notice, title, dismissOnInteraction, onDismissAction, showCloseButton);
        }

        public override IDesignerNotice AddNotice<T>(ViewElement relativeTo, NoticeSeverity severity, T content,
                                          string title = null, bool dismissOnInteraction = false,
                                          Action<T> onDismissAction = null, bool showCloseButton = true)
        {

            var notice = new DesignerSurfaceNoticeViewModel
            {
                Title = title,
                Severity = severity,
                RelativeTo = Services.ToVisual(relativeTo),
                DismissOnInteraction = dismissOnInteraction,
                ShowCloseButton = showCloseButton,
                Content = content
            };
            notice.OnDismiss = new DelegateCommand(() =>
            {
                if (onDismissAction != null)
                {
                    onDismissAction(content);
                }
                Notices.Remove(notice);
            });

            return AddNotice(NotificationArea.Surface, notice);
        }

        public override IDesignerNotice AddNotice(NotificationArea area, ViewModelBase notice)
        {
            notice.Bind();

            if (area == NotificationArea.Popup)
            {
                Popup = notice;
            }
            else if (area == NotificationArea.ActionsBar)
            {
                NotificationControlViewModel.AddNotice(notice);
            }
            else if (area == NotificationArea.Toolbox)
            {
                ToolboxViewModel.AddNotice(notice);
            }
            else if (area == NotificationArea.ScreenPartsToolbox)
            {
                ToolboxViewModel.AddScreenPartNotice(notice);
            }
            else if (area == NotificationArea.Surface)
            {
                Notices.Add(notice);
                IsNoticesVisible = true;
            }

            return new DesignerNotice(notice, area);
        }

        public override bool RemoveNotice(IDesignerNotice notice)
        {
            
            var viewModelNotice = (ViewModelBase) notice.Handle;
            bool removed = false;
            if (notice.Area == NotificationArea.Popup)
            {
                if (Popup == notice.Handle)
                {
                    Popup = null;
                    removed = true;
                }
            }
            else if (notice.Area == NotificationArea.ActionsBar)
            {
                removed = NotificationControlViewModel.RemoveNotice(viewModelNotice);
            }
            else if (notice.Area == NotificationArea.Surface)
            {
                removed = Notices.Remove(viewModelNotice);
                IsNoticesVisible = Notices.Count > 0;
            }
            else if (notice.Area == NotificationArea.Toolbox)
            {
                removed = ToolboxViewModel.RemoveNotice(viewModelNotice);
            }
            else if (notice.Area == NotificationArea.ScreenPartsToolbox)
            {
                removed = ToolboxViewModel.RemoveScreenPartNotice(viewModelNotice);
            }

            if (removed)
            {
                viewModelNotice.Unbind();
            }

            return removed;
        }

        #endregion

        public override bool HasVersionCompatibilityProblems()
        {
#if !PROTOINF
            if (!Features.IsFull())
            {
                return this.Services.SceneEditorServices.ViewDocument.GetObjects().Any(obj => !Features.SupportsControl(obj.GetDataType().FullName));
            }
#endif

            return false;
        }

        protected override void OnBind()
        {
            TimelineViewModel.Bind();
            CloseDialogs();
            Services.SceneEditorServices.EditedStateChanged += OnEditedStateChanged;

            AddCurrentSceneToVisitedStates();
            UpdateEditedState(Services.SceneEditorServices.SourceScene, Services.SceneEditorServices.EditedTransition);
            IsExplorerMinimized =
                Services.EnvironmentServices.Workspace.UserRoot.Profile.StatesFlowPreviewMinimized;
            
            Services.SceneEditorServices.SceneRemoved += SceneRemoved;

            Services.TemplateEditorServices.EditStarted += TemplateEditStarted;
            Services.TemplateEditorServices.EditEnded += TemplateEditEnded;

        }
        protected override void OnUnbind()
        {
            CloseDialogs();
            Services.SceneEditorServices.EditedStateChanged -= OnEditedStateChanged;

            UpdateEditedState(null, null);

            TimelineViewModel.Unbind();

            Services.SceneEditorServices.SceneRemoved -= SceneRemoved;

            Services.TemplateEditorServices.EditStarted -= TemplateEditStarted;
            Services.TemplateEditorServices.EditEnded -= TemplateEditEnded;

        }

        protected override void OnPropertyChanged(string property)
        {
            base.OnPropertyChanged(property);
            if (property == "IsExplorerMinimized")
            {
                UpdateShowExplorer();
                Services.EnvironmentServices.Workspace.UserRoot.Profile.StatesFlowPreviewMinimized =
                    IsExplorerMinimized;
            }
            else if (property == "StatesPreviewVisible" || property == "PreviewForAnimationsVisible")
            {
                UpdateShowExplorer();
            }
            else if (property == "IsSharedInteraction")
            {
                UpdateSharedInteraction();
            } else if (property == "IsHighlightingAllInteractions")
            {
                UpdateHighlightAll();
            }
        }

        #region private

        private void TemplateEditEnded(object sender, EventArgs e)
        {
            IsTimelineEnabled = Services.TemplateEditorServices.EditedTemplate == null;
        }

        private void TemplateEditStarted(object sender, EventArgs e)
        {
            IsTimelineEnabled = false;
        }

        private IEnumerable<SceneTransition> GetAllTransitions(TargetViewModel target)
        {
            SceneTransition currTransition = target.Transition;
            if (currTransition == null)
            {
                yield return null;
                yield break;
            }

            if (!currTransition.IsSwitchTo)
                yield return currTransition;

            foreach (SceneTransition neighbor in Services.SceneEditorServices.GetTransitionsFrom(currTransition.Source.Scene))
            {
                if (neighbor.Target == currTransition.Target && neighbor.IsSwitchTo)
                {
                    yield return neighbor;
                }
            }
        }

        private void OnStateExported(StatesToExportEventArgs args)
        {
            var stateViewModels = args.ItemsToExport;
            if (stateViewModels == null)
                return;

            var transitionIdsToExport = stateViewModels.Cast<StateBoundViewModel>().Select(s => s.Target.Id);

            var project = Services.EnvironmentServices.ActiveProject;

            var designMode = new Dictionary<Infragistics.Prototypes.Model.DocRef, IEnumerable<string>>()
                {{Services.EnvironmentServices.ActiveDocument.File.Content, transitionIdsToExport}};

            _shellservices.ShowExportDialog(project, designMode, false);
        }

        private void CloseDialogs()
        {
            IsDesignOptionsVisible = false;
            if (!IsExplorerMinimized && !PreviewForAnimationsVisible)
            {
                StatesPreviewVisible = false;
            }
        }

        private void OnGoBackState()
        {
            DisplayPreviewForAnimations();
            VisitedStatesCurrentIndex -= 1;
            GoToScene(VisitedStatesCurrentIndex);
            UpdateBackAndForwardStates();
        }

        private void OnGoForwardState()
        {
            DisplayPreviewForAnimations();
            VisitedStatesCurrentIndex += 1;
            GoToScene(VisitedStatesCurrentIndex);
            UpdateBackAndForwardStates();
        }

        private void SceneRemoved(object sender, SceneGraphEventArgs e)
        {
            var visitedStatesToRemove = _visitedStates
                                            .Where(data =>
                                                    data.EditingScene == e.Scene.Scene
                                                    ||
                                                    data.EditingTransition != null &&
                                                    data.EditingTransition.TargetScene == e.Scene.Scene
                                                ).ToList();


            if (visitedStatesToRemove != null)
                foreach (var visited in visitedStatesToRemove)
                {
                    RemoveVisited(visited);
                }

            UpdateBackAndForwardStates();
        }

        private void RemoveVisited(EditingSceneData visited)
        {
            var index = _visitedStates.IndexOf(visited);
            if (index <= VisitedStatesCurrentIndex && VisitedStatesCurrentIndex > 0)
            {
                VisitedStatesCurrentIndex -= 1;
            }

            if (index > 0 && index < _visitedStates.Count - 1)
            {
                EditingSceneData previous = _visitedStates[index - 1];
                EditingSceneData next = _visitedStates[index + 1];

                if (previous.EditingScene == next.EditingScene &&
                    previous.EditingTransition == next.EditingTransition)
                {
                    RemoveVisited(previous);
                }
            }

            _visitedStates.Remove(visited);
        }

        private void UpdateBackAndForwardStates()
        {
            RaisePropertyChanged("PreviousStateEnabled");
            RaisePropertyChanged("NextStateEnabled");
            RaisePropertyChanged("PreviousStateName");
            RaisePropertyChanged("NextStateName");
        }

        private void TimelineViewModelOnInvalidActionsRemoved(object sender, EventArgs eventArgs)
        {
            Services.HighlightServices.StopHighlightingInvalidControl();
        }

        private void DisplayPreviewForAnimations()
        {
            StatesPreviewVisible = true;
            PreviewForAnimationsVisible = true;

            if (_timerForPreviewAnimations != null)
                _timerForPreviewAnimations.Stop();

            _timerForPreviewAnimations = new DispatcherTimer {Interval = new TimeSpan(0, 0, 0, 1)};
            _timerForPreviewAnimations.Tick += (sender, args) =>
                                                   {
                                                       StatesPreviewVisible = false;
                                                       PreviewForAnimationsVisible = false;
                                                       ((DispatcherTimer) sender).Stop();
                                                   };

            _timerForPreviewAnimations.Start();
        }

        private void GoToScene(int sceneIndex)
        {
            var visited = _visitedStates[sceneIndex];
            CloseDialogs();
            if (visited.EditingTransition == null)
            {
                Services.SceneEditorServices.EditScene(visited.EditingScene);
            }
            else
            {
                Services.SceneEditorServices.EditTransition(visited.EditingTransition);
            }
        }

        private void AddCurrentSceneToVisitedStates()
        {
            if (_visitedStates.Count > 0 &&
                _visitedStates[VisitedStatesCurrentIndex].EditingScene == Services.SceneEditorServices.SourceScene &&
                _visitedStates[VisitedStatesCurrentIndex].EditingTransition ==
                Services.SceneEditorServices.EditedTransition)
            {
                return;
            }

            for (var i = _visitedStates.Count - 1; i > VisitedStatesCurrentIndex; i--)
            {
                _visitedStates.RemoveAt(i);
            }

            _visitedStates.Add(new EditingSceneData
                                   {
                                       EditingScene = Services.SceneEditorServices.SourceScene,
                                       EditingTransition = Services.SceneEditorServices.EditedTransition
                                   });
            VisitedStatesCurrentIndex = _visitedStates.Count - 1;
            UpdateBackAndForwardStates();
        }

        private void UpdateShowExplorer()
        {
            if (IsExplorerVisible && !PreviewForAnimationsVisible)
            {
                if (FlowViewModel == null)
                {
                    var statesFlow = new ViewDesignerStatesFlowViewModel(Services, true);
                    statesFlow.EditState += EditState;
                    statesFlow.EditTrigger += EditTrigger;
                    statesFlow.SelectState += SelectState;
                    statesFlow.DeleteState += DeleteState;
                    statesFlow.StatesToExport += StatesToExport;
                    statesFlow.HideExplorer += HideExplorer;
                    statesFlow.CloseExplorer += CloseExplorer;
                    statesFlow.Bind();

                    FlowViewModel = statesFlow;
                }
            }
            else
            {
                if (FlowViewModel != null)
                {
                    var statesFlow = FlowViewModel;
                    FlowViewModel = null;
                    statesFlow.Unbind();
                }
            }
        }

        private void UpdateEditedState(Scene sourceScene, SceneTransition editedTransition)
        {
            Services.UndoRedoServices.Ended -= OnTransactionEndedWhileEditingSourceState;
            if (sourceScene == Services.SceneEditorServices.CurrentScene)
            {
                Services.UndoRedoServices.Ended += OnTransactionEndedWhileEditingSourceState;
            }

            if (SourceState != null)
            {
                SourceState.Unbind();
                SourceState = null;
            }
            if (TargetState != null)
            {
                TargetState.Unbind();
                TargetState = null;
            }

            if (sourceScene != null)
            {
                var sceneGraph = Services.SceneEditorServices.SceneGraph;

                var sourceTransition =
                    sceneGraph.GetTransitionsTo(sourceScene).FirstOrDefault(t => t.IsNext) ??
                    sceneGraph.GetTransitionsTo(sourceScene).FirstOrDefault(t => t.IsDisconnected);

                // just to be symmetric with target.
                var sourceState =
                    Services.ContainerServices.GetExportedValue<Infragistics.Prototypes.Documents.Views.ToolBars.
                        States.StateBoundViewModel>();
                sourceState.Scene = sourceScene;
                sourceState.Transition = sourceTransition;
                if (IsSourceThumbnailEnabled)
                {
                    new Action(() =>
                                   {
                                       if (IsSourceThumbnailEnabled)
                                       {
                                           sourceState.InvalidateThumbnail();
                                       }
                                   }).ToUiAction(100);
                }
                
                sourceState.Bind();
                SourceState = sourceState;
            }
            if (editedTransition != null)
            {
                var targetState =
                    Services.ContainerServices.GetExportedValue
                        <Infragistics.Prototypes.Documents.Views.ToolBars.States.StateBoundViewModel>();
                targetState.Scene = editedTransition.TargetScene;
                targetState.Transition = editedTransition;
                targetState.Thumbnail = null;
                targetState.Bind();
                TargetState = targetState;

                IsSharedInteraction = Services.SceneEditorServices.IsSharedTransition(editedTransition);
            }

            UpdateIsTimelineVisible();
        }

        private void UpdateHighlightAll()
        {
            if (IsHighlightingAllInteractions)
            {
                Services.ContainerServices.GetExportedValue<InteractionsHighlightServices>().
                    EnableHighlightTransitions();
            }
            else
            {
                Services.ContainerServices.GetExportedValue<InteractionsHighlightServices>().
                    DisableHighlightTransitions();
            }
        }

        private void OnPreviewFromHome()
        {
            Services.PreviewServices.PreviewFromHome();
            Services.Surface.FocusDesignSurface();
        }

        private void OnPreviewFromCurrent()
        {
            Services.PreviewServices.PreviewFromCurrentState();
            Services.Surface.FocusDesignSurface();

        }

        private void OnPreviewFromPrevious()
        {
            Services.PreviewServices.PreviewFromPreviousState();
        }

        private void OnPreviewFromStart()
        {
            Services.PreviewServices.PreviewFromStart();
        }

        private void OnAddOpeningAnimation()
        {
            var scene = Services.SceneEditorServices.CurrentScene;
            if (scene.KeyFrames.Count < 2)
            {
                TimelineViewModel.AddAnimationGroup.Execute();
                UpdateIsTimelineVisible();
            }
            if (!Design.GetShowOpeningAnimation(Services.View))
            {
                Services.ExecuteInsideTransaction(Design.ShowOpeningAnimationExtensionProperty.Name, () =>
                                                                                                         {
                                                                                                             Design.SetShowOpeningAnimation(Services.View, true);
                                                                                                         });
            }
        }

        private void OnShowExplorer()
        {
            PreviewForAnimationsVisible = false;
            IsExplorerMinimized = false;
        }

        private void OnHideExplorer()
        {
            IsExplorerMinimized = true;
        }

        private void OnHidePreview()
        {
            StatesPreviewVisible = false;
        }

        private void OnCloseExplorer()
        {
            StatesPreviewVisible = false;
        }

        private void OnShowPreviewForAnimations()
        {
            if (IsExplorerVisible)
                return;

            PreviewForAnimationsVisible = true;
            StatesPreviewVisible = true;
        }

        private void OnHidePreviewForAnimations()
        {
            if (IsExplorerVisible)
                return;

            PreviewForAnimationsVisible = false;
            StatesPreviewVisible = false;
        }

        private void OnToggleStatesExplorer()
        {
            StatesPreviewVisible = !StatesPreviewVisible;
            Services.Surface.FocusDesignSurface();
        }

        private void UpdateSharedInteraction()
        {
            if (IsSharedInteraction !=
                Services.SceneEditorServices.IsSharedTransition(Services.SceneEditorServices.EditedTransition))
            {
                if (IsSharedInteraction)
                {
                    Services.SceneEditorServices.MakeShared(Services.SceneEditorServices.EditedTransition);
                }
                else
                {
                    Services.SceneEditorServices.MakeExclusive(Services.SceneEditorServices.EditedTransition);
                }
            }
        }

        private void OnStateDeleted(IEnumerable<SceneTransition> transitions)
        {
            var transitionList = transitions.ToList();
            if (transitionList.Any(t => t == null))
            {
                Services.NotificationServices.InformPopup(SR.SceneEditorServicesCannotRemoveTheLastScene);
                return;
            }

            Services.SceneEditorServices.RemoveScenesAndTransitions(transitionList, false);
        }

        private void OnEditState(SceneTransition transition)
        {
            if (transition == null)
            {
                CloseDialogs();
                Services.SceneEditorServices.EditScene(Services.View.DefaultScene);
                return;
            }

            if (transition.IsToScene || transition.IsDisconnected)
            {
                CloseDialogs();
            }
            Services.SceneEditorServices.EditTransition(transition);
        }

        private void OnEditTrigger(SceneTransition transition)
        {
            CloseDialogs();
            // always edit the source scene since the trigger is defined on the source
            Services.SceneEditorServices.EditScene(transition.SourceScene);
            Services.SelectionServices.Select(Services.SceneEditorServices.ResolveTrigger(transition, null, true));
        }

        private void OnEditedStateChanged(object sender, SceneEditorEventArgs e)
        {
            if (e.OldTargetScene != e.TargetScene || e.ForceReload)
            {
                UpdateEditedState(Services.SceneEditorServices.SourceScene,
                                  Services.SceneEditorServices.EditedTransition);
                if (!IsExplorerVisible && FlowViewModel != null)
                {
                    FlowViewModel.Unbind();
                    FlowViewModel = null;
                    UpdateShowExplorer();
                }

                AddCurrentSceneToVisitedStates();
            }
        }

        private void OnTransactionEndedWhileEditingSourceState(object sender, TransactionEndedEventArgs e)
        {
            if (IsSourceThumbnailEnabled)
            {
                SourceState.InvalidateThumbnail();
            }
            else
            {
                _invalidatePending = true;
            }

            UpdateIsTimelineVisible();
        }

        private void UpdateIsTimelineVisible()
        {
            IsTimelineVisible = Services.SceneEditorServices.IsEditingTransition ||
                                Design.GetShowOpeningAnimation(Services.View);
        }

        #endregion methods

        #region notice helpers

        private class DesignerNotice : IDesignerNotice
        {
            public DesignerNotice(object handle, NotificationArea area)
            {
                Handle = handle;
                Area = area;
            }


            public object Handle { get; private set; }

            public NotificationArea Area { get; private set; }
        }

        #endregion

        #endregion methods

        #region fields

        private readonly IShellServices _shellservices;
        private readonly List<EditingSceneData> _visitedStates = new List<EditingSceneData>();

        private int _visitedStatesCurrentIndex;
        private DispatcherTimer _timerForPreviewAnimations;
        private bool _isSourceThumbnailEnabled;
        private bool _invalidatePending;

        #endregion fields
    }
}
