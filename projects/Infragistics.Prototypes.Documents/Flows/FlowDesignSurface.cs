/*
 * Hosts the visual editor for one flow. The constructor only stores the structure builder, which
 * the base class later gets from CreateStructureBuilder. OnInitialized takes FlowDesignerServices
 * from the container and hooks up selection and undo/redo. Initialize then loads the flow, sets up
 * tools and rendering, and binds the thumbnail. Initialize reads Services, which is only set in
 * OnInitialized, so calling it first throws a NullReferenceException. OnSelectionChanged keeps the
 * views of selected items in the flow panel's front layer.
 */
using System;
using Infragistics.Designers;
using Infragistics.Designers.Layers;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Documents.Controls;
using Infragistics.Models.Data;
using Infragistics.Designers.Input;

using Infragistics.Designers.Services;
using Infragistics.Prototypes;
using Infragistics.Designers.Tools;
using Infragistics.Prototypes.Documents.Flows.Controls;

namespace Infragistics.Prototypes.Documents.Flows
{
    public class FlowDesignSurface : DesignSurface
    {
        public const string Id = "FlowDesigner";

        readonly IVisualStructureBuilder _builder;
        private FlowDesignerServices _services;

        /// <summary>
        /// The shorter overloads pass a new VisualStructureBuilder, and null for any input manager
        /// or profiler they do not take.
        /// </summary>
        public FlowDesignSurface()
            : this(new VisualStructureBuilder(), null, null) { }
        public FlowDesignSurface(IInputManager inputManager)
            : this(new VisualStructureBuilder(), inputManager, null) { }
        public FlowDesignSurface(IInputManager inputManager, IProfiler profiler)
            : this(new VisualStructureBuilder(), inputManager, profiler) { }
        public FlowDesignSurface(IVisualStructureBuilder visualStructureBuilder, IInputManager inputManager, IProfiler profiler)
            : base(inputManager, profiler)
        {
            // Kept only so CreateStructureBuilder can hand it to the base class.
            _builder = visualStructureBuilder;
        }

        public FlowDesignerServices Services
        {
            get
            {
                // Null until OnInitialized has run.
                return _services;
            }
        }

        private FlowThumbnailBinder _thumbnailBinder;
        public FlowThumbnailBinder ThumbnailBinder
        {
            get
            {
                // Null until Initialize runs, which is why Dispose checks it.
                return _thumbnailBinder;
            }
        }

        public void Initialize(Flow flow, System.Windows.FrameworkElement renderOwner)
        {
            // Needs Services, so OnInitialized must have run before this call.
            Services.UndoRedoServices.ConfigureUndoManagerFor(flow);
            Container.GetExportedValue<FlowTreeManager>().Register();

            Container.GetExportedValue<IToolServices>().ActivateTool(_services.MainTool, false);

            var dataRenderServices = Container.GetExportedValue<IDataRenderServices>();
            RenderManager.ConfigureRenderer(dataRenderServices.GetDataRenderer(RenderStyle.View), renderOwner);

            // A new collection replaces any earlier one, and the flow becomes its only model item.
            ModelItems = new System.Collections.ObjectModel.ObservableCollection<DataObject>();
            ModelItems.Clear();
            ModelItems.Add(flow);
            // Centers the viewport on the middle of the flow's bounds.
            ViewportCenter = flow.GetBounds().ToNative().GetCenterPosition();
            _thumbnailBinder = new FlowThumbnailBinder(_services, flow);
            _thumbnailBinder.Bind();

            Container.GetExportedValue<Infragistics.Prototypes.Services.DocumentDesignerDependencies>().InitializeServices();

            // A flow holding just one Step gets it selected, such as the single-step flow that
            // CreateNewContent builds for a new document.
            if (flow.Items.Count == 1 && flow.Items[0] is Step)
                Services.SelectionServices.SelectOnly((Step)flow.Items[0]);
        }

        public override void Dispose()
        {
            // The base surface is disposed first, then the thumbnail binder if Initialize created
            // one.
            base.Dispose();
            if (_thumbnailBinder != null)
                _thumbnailBinder.Dispose();
        }

        protected override void OnInitialized()
        {
            _services = Container.GetExportedValue<FlowDesignerServices>();
            Services.SelectionServices.SelectionChanged += OnSelectionChanged;

            UndoRedoSelectionManager.Register(Services);
            UndoRedoDirectManipulationManager.Register(this._services);
        }

        protected override object GetMetadataKey()
        {
            return new FlowDesignerDependencies();
        }

        protected override IVisualStructureBuilder CreateStructureBuilder()
        {
            return _builder;
        }

        void OnSelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            // An empty selection returns here, so the panel's front elements stay as they are.
            if (_services.SelectionServices.Selection.Count == 0) return;
            if (_services.ModelTargetRootVisual == null) return;
            // The cast throws if the root visual is not a FlowPanel.
            var target = (FlowPanel)_services.ModelTargetRootVisual;
            
            // If every selected item was just added, the selection was replaced, so old highlights
            // are cleared. For example, 2 selected and 2 added clears them, while 3 selected and 1
            // added keeps them.
            if (_services.SelectionServices.Selection.Count == args.AddedItems.Count)
                target.ClearFrontElements();

            // Highlight the selected items.
            for (int i = 0; i < args.AddedItems.Count; i++)
            {
                // Items with no view are skipped.
                var adorner = _services.ModelViewServices.GetViewFor(args.AddedItems[i]);
                if (adorner != null)
                    target.AddFrontElement(adorner);
            }

            for (int i = 0; i < args.RemovedItems.Count; i++)
            {
                // Views of deselected items leave the front layer, and items with no view are
                // skipped.
                var adorner = _services.ModelViewServices.GetViewFor(args.RemovedItems[i]);
                if (adorner != null)
                    target.RemoveFrontElement(adorner);
            }
        }
    }
}
