/*
 * Keeps each flow step's on-canvas thumbnail, view name and state name in line with the page and
 * state it links to. Bind subscribes to model, viewport, visual-tree, document and undo/redo
 * events, and Unbind removes the same handlers. Content edits and steps newly added to the visual
 * tree go through UpdateFlowStepThumbnail, which loads the linked view asynchronously before
 * calling UpdateThumbnail. Size edits are queued in _resizedNodes and flushed when an undo/redo
 * transaction ends. Bulk refreshes walk the flow's items but touch only steps whose linked view is
 * marked in _viewsToRefresh, or every linked step on the first pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Designers;
using Infragistics.Designers.Layers;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Flows.Controls;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using Infragistics.UX.Logging;
using Infragistics.Models.Data;
using System.ComponentModel;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Designers.Services;

namespace Infragistics.Prototypes.Documents.Flows
{
    public class FlowThumbnailBinder
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(FlowThumbnailBinder));

        private readonly DesignerServices _services;
        /// <summary>
        /// Steps whose width or height changed during the current undo/redo transaction; being a
        /// set, several size edits to one step lead to a single refresh.
        /// </summary>
        private readonly HashSet<Step> _resizedNodes;
        /// <summary>
        /// Document references of linked views whose steps UpdateEveryFlowStep may refresh;
        /// OnDocumentOpened adds to it and UpdateActiveViews rebuilds it.
        /// </summary>
        private readonly HashSet<DocRef> _viewsToRefresh;
        private Flow _flow;
        /// <summary>
        /// True until the first UpdateEveryFlowStep pass that finds a Flow as target root; that
        /// pass refreshes every linked step regardless of _viewsToRefresh.
        /// </summary>
        private bool _firstTimeLoad = true;

        public FlowThumbnailBinder(DesignerServices services, Flow flow)
        {
            _flow = flow;
            _services = services;
            _resizedNodes = new HashSet<Step>();
            _viewsToRefresh = new HashSet<DocRef>();
        }
        
        public void Bind()
        {
            _services.ModelServices.ModelPropertyChanged += OnModelPropertyChanged;
            _services.ViewportServices.ViewportChanged += OnViewportChanged;
            _services.ModelViewServices.ModelAddedToVisualTree += OnModelAddedToVisualTree;
            _services.ActiveDocumentChanged += OnServicesActiveDocumentChanged;
            _services.DocumentClosed += OnServicesDocumentClosed;
            _services.UndoRedoServices.Ended += UndoRedoServicesOnEnded;
            _services.EnvironmentServices.EventAggregator.GetEvent<DocumentOpenedEvent>().Subscribe(OnDocumentOpened);

            // When a target root is already loaded, the first full pass runs now with force, and
            // since _firstTimeLoad is still true every linked step is refreshed.
            if (_services.ModelTargetRoot != null)
            {
                UpdateEveryFlowStep(true);
            }
        }

        public void Unbind()
        {
            _services.UndoRedoServices.Ended -= UndoRedoServicesOnEnded;
            _services.ModelServices.ModelPropertyChanged -= OnModelPropertyChanged;
            _services.ViewportServices.ViewportChanged -= OnViewportChanged;
            _services.ModelViewServices.ModelAddedToVisualTree -= OnModelAddedToVisualTree;
            _services.ActiveDocumentChanged -= OnServicesActiveDocumentChanged;
            _services.DocumentClosed -= OnServicesDocumentClosed;
            _services.EnvironmentServices.EventAggregator.GetEvent<DocumentOpenedEvent>().Unsubscribe(OnDocumentOpened);
        }

        public void Dispose()
        {
            Unbind();
            _flow = null;
        }

        public void OnDocumentOpened(DocumentOpenedEventArgs obj)
        {
            // Only marks the opened document; steps linking to it are redrawn on a later
            // UpdateEveryFlowStep call, such as the next zoom change.
            _viewsToRefresh.Add(obj.Document.File.Content);
        }

        protected virtual bool MustUpdateThumbnail(DataPropertyChangedEventArgs args)
        {
            return args.Property == Step.WidthProperty || args.Property == Step.HeightProperty ||
                   args.Property == Step.ContentStateProperty || args.Property == Step.ContentSceneProperty ||
                   args.Property == Step.ContentViewProperty || args.Property == Step.ContentImageProperty; 
        }

        /// <summary>
        /// Resize properties are deferred rather than handled at once; see OnModelPropertyChanged.
        /// </summary>
        protected virtual bool IsResize(DataPropertyChangedEventArgs args)
        {
            return args.Property == Step.WidthProperty || args.Property == Step.HeightProperty;
        }

        /// <summary>
        /// Flushes queued resizes once per transaction, passing no view ratio so the size is
        /// derived from the step's own width and height; steps without a FlowStep view are skipped
        /// but still dropped from the queue.
        /// </summary>
        private void UndoRedoServicesOnEnded(object sender, UndoableTransactionEndedEventArgs undoableTransactionEndedEventArgs)
        {
            foreach (var node in _resizedNodes)
            {
                var view = _services.ModelViewServices.GetViewFor(node) as FlowStep;
                if (view != null)
                {
                    UpdateThumbnail(node, view);
                }    
            }
            _resizedNodes.Clear();
        }

        private void OnModelAddedToVisualTree(object sender, RenderedViewEventArgs args)
        {
            var step = args.DataObject as Step;
            var view = args.UIElement as FlowStep;
            // Steps from other flows are ignored; contentChanged is true so names and broken-link
            // state are set on the newly created view.
            if (step != null && view != null && step.Flow == _flow)
            {
                UpdateFlowStepThumbnail(step, view, true);
            }
        }

        /// <summary>
        /// Documents are matched by the ToString of their references, and force makes
        /// UpdateThumbnail request a thumbnail even when size and ratio are unchanged.
        /// </summary>
        private void OnServicesDocumentClosed(object sender, DocumentClosedEventArgs e)
        {
            // Updates the thumbnails of the steps that are linked to the closed document.
            UpdateEveryFlowStep(true, false, e.Document.File.Content);
        }

        private void OnServicesActiveDocumentChanged(object sender, ActiveDocumentChangedEventArgs e)
        {
            OnActiveDocumentChanged(e);
        }

        private void OnViewportChanged(object sender, ViewportChangedEventArgs args)
        {
            // Pans are ignored. Zoom changes re-run only UpdateThumbnail with no view ratio and no
            // force, so a new thumbnail is requested only where the resolution or ratio computed
            // from the step size differs from the stored one.
            if (args.ZoomHasChanged)
            {
                UpdateEveryFlowStep(onlyThumbnail: true);
            }
        }

        private void OnModelPropertyChanged(object sender, DataPropertyChangedEventArgs args)
        {
            var step = sender as Step;
            if (step == null)
            {
                return;
            }

            if (MustUpdateThumbnail(args))
            {
                // Queued for UndoRedoServicesOnEnded, so repeated size changes inside one
                // transaction give one refresh per step.
                if (IsResize(args))
                {
                    _resizedNodes.Add(step);                   
                }
                else
                {
                    FlowStep view = _services.ModelViewServices.GetViewFor(step) as FlowStep;
                    if (view == null)
                    {
                        return;
                    }
                    // ContentScene is the one content property passed with contentChanged false:
                    // the ratio and resolution are recomputed but view and state names are kept.
                    UpdateFlowStepThumbnail(step, view, args.Property == Step.ContentViewProperty || args.Property == Step.ContentStateProperty || args.Property == Step.ContentImageProperty);
                }
            }
        }

        /// <summary>
        /// force is passed on as contentChanged; onlyThumbnail skips loading the view and uses a
        /// ratio from the step size; onlyThisView adds the steps linking that document to those
        /// selected.
        /// </summary>
        private void UpdateEveryFlowStep(bool force = false, bool onlyThumbnail = false, DocRef onlyThisView = null)
        {
            // Uses the services' current target root rather than _flow, and returns before
            // clearing _firstTimeLoad when that root is not a flow.
            var flow = _services.ModelTargetRoot as Flow;
            if (flow == null)
            {
                return;
            }

            _Log.Debug("Updating storyboard '{0}' steps", flow.File);
            var viewService = _services.ModelViewServices;
            foreach (var flowItem in flow.Items)
            {                
                var step = flowItem as Step;
                if (step != null)
                {
                    var flowStep = viewService.GetViewFor(step) as FlowStep;
                    if (flowStep != null && step.ContentView != null)
                    {
                        if (_viewsToRefresh.Contains(step.ContentView) || _firstTimeLoad || (onlyThisView != null && step.ContentView.ToString() == onlyThisView.ToString()))
                        {
                            if (!onlyThumbnail)
                            {
                                UpdateFlowStepThumbnail(step, flowStep, force);
                            }
                            else
                            {
                                UpdateThumbnail(step, flowStep, 0, force);                            
                            }
                        }
                    }                    
                }                
            }
            _firstTimeLoad = false;            
        }

        private void OnActiveDocumentChanged(ActiveDocumentChangedEventArgs e)
        {
            if (e.OpenItem == null)
            {
                return;
            }
            var flow = e.OpenItem.Content as Flow;
            // Only reacts when this binder's own flow becomes active: the marked views are rebuilt
            // from open pages of the active project, then steps linking them are refreshed with
            // force.
            if (flow != null && flow == _flow)
            {
                UpdateActiveViews();
                UpdateEveryFlowStep(true);
            }
        }

        /// <summary>
        /// Replaces _viewsToRefresh with the file references of open documents in the active
        /// project whose content is a Page; other open documents are left unmarked.
        /// </summary>
        private void UpdateActiveViews()
        {
            _viewsToRefresh.Clear();
            foreach (var openItem in _services.EnvironmentServices.OpenDocuments.Where(i => i.Project== _services.EnvironmentServices.ActiveProject))
            {
                var view = openItem.Content as Page;
                if (view != null)
                {
                    _viewsToRefresh.Add(openItem.File.Content);
                }
            }
        }

        private void UpdateFlowStepThumbnail(Step step, FlowStep flowStep, bool contentChanged)
        {
            // State steps load their view detached and finish in the callback, so thumbnail and
            // names change only after the load completes; image steps are set synchronously and
            // any other step is reset.
            if (step.HasState)
            {
                _services.RepositoryServices.Load(step.ContentView, RepositoryOptions.Detached, result =>
                {
                    if (result.Succeeded)
                    {
                        var view = (View)result.Data.DataObject;
                        // The loaded view's viewport aspect ratio overrides the step's own
                        // proportions in GetNewThumbRes.
                        var viewRatio = view.Content.ViewportSize.GetAspectRatio();
                        UpdateThumbnail(step, flowStep, viewRatio, contentChanged);

                        if (contentChanged)
                        {
                            flowStep.ViewName = (string.IsNullOrEmpty(view.Name)) ? step.ContentView.GetDisplayName() : view.Name;
                            
                            // An empty ContentState means the view's default scene; otherwise the
                            // scene is looked up by Id, and a missing one is shown as a broken
                            // link with the view's relative path.
                            var scene = string.IsNullOrEmpty(step.ContentState) ? view.DefaultScene : view.Scenes.Find(s => s.Id == step.ContentState);
                            if (scene != null)
                            {
                                flowStep.StateName = scene.Title;
                            }
                            else
                            {
                                flowStep.Reset();
                                flowStep.ShowBrokenLinkError(step.ContentView.GetRelativePath());
                            }
                        }
                    }
                    else
                    {
                        // A failed load is also shown as a broken link, reported with the
                        // reference's Source.
                        flowStep.Reset();
                        flowStep.ShowBrokenLinkError(step.ContentView.Source);
                    }
                });
            }
            else if (step.HasImage)
            {
                if (contentChanged)
                {
                    flowStep.Reset();

                    flowStep.Thumbnail = StepToImageSourceConverter.GetImageSourceForImageStep(step, _services.EnvironmentServices); // Don't need to request new thumbnail service
                }
            }
            else
            {
                flowStep.Reset();
            }
        }

        private void UpdateThumbnail(Step step, FlowStep flowStep, double viewRatio = 0, bool contentChanged = false)
        {
            // Image and empty steps have no rendered view thumbnail, so the resize and zoom paths
            // stop here for them.
            if (!step.HasState)
            {
                return;
            }

            // Previous values are captured before being overwritten below, so the comparison can
            // tell whether a new render is needed.
            var currentThumbnailResolution = flowStep.ThumbnailResolution;
            var currentRatio = flowStep.ThumbnailRatio;
            var newThumbnailResolution = GetNewThumbRes(step, viewRatio);

            double newRatio;
            // Without a scene the ratio follows the computed resolution, e.g. 200 by 112.5 gives
            // about 1.778; with a scene it follows that scene's thumbnail width and height.
            if (string.IsNullOrEmpty(step.ContentScene))
            {
                newRatio = (newThumbnailResolution.Width / newThumbnailResolution.Height);
            }
            else
            {
                var scene = FlowStep.GetScene(step.ContentScene);
                newRatio = scene.ThumbnailWidth / scene.ThumbnailHeight;
            }
            
            flowStep.ThumbnailResolution = newThumbnailResolution;
            flowStep.ThumbnailRatio = newRatio;

            // NaN arises from a 0 by 0 resolution, for example a step with zero width and height
            // and no view ratio; the thumbnail is then cleared instead of requested.
            if (!double.IsNaN(newRatio))
            {
                // Requests go out at high priority with sizes truncated to whole pixels, and only
                // when content changed or the resolution or ratio differs from the previous
                // values.
                if (contentChanged || currentThumbnailResolution.Width != newThumbnailResolution.Width || currentThumbnailResolution.Height != newThumbnailResolution.Height || currentRatio != newRatio)
                {
                    flowStep.Thumbnail = _services.ThumbnailServices.GetThumbnail(step.ContentView,
                                                                                  new ViewThumbnailRenderOptions(step.ContentState, null, (int)newThumbnailResolution.Width, (int)newThumbnailResolution.Height)
                                                                                  {
                                                                                      Priority = ThumbnailPriority.High,
                                                                                      Ratio = newRatio
                                                                                  });
                }                
            }
            else
            {
                flowStep.Thumbnail = null;
            }
        }

        /// <summary>
        /// Fits the view's aspect ratio to the step: ratios of 1 or more keep the step width,
        /// smaller ones keep its height. For a 200 by 150 step, ratio 16/9 gives 200 by 112.5,
        /// ratio 0.5 gives 75 by 150, and ratio 0 falls back to 200/150 and gives 200 by 150.
        /// </summary>
        private Size GetNewThumbRes(Step step, double viewRatio)
        {
            // A zero height skips the fallback, so the ratio stays 0 and the second branch returns
            // a 0 by 0 size.
            if (viewRatio == 0 && step.Height != 0)
            {
                viewRatio = (double)step.Width / (double)step.Height;
            }

            return (viewRatio >= 1)
                ? new Size((double)step.Width, (double)step.Width / viewRatio)
                : new Size((double)step.Height * viewRatio, (double)step.Height);
        }
    }
}
