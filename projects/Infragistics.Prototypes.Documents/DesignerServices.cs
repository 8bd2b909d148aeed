using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Designers;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents
{
    /// <summary>
    /// The services of one document designer. Each service is resolved from the designer's
    /// container on first use and cached; subclasses give the edited document, its tree and tool.
    /// </summary>
    public abstract partial class DesignerServices : IDisposable
    {
        private readonly IContainerServices _containerServices;
        private IViewportServices _viewportServices;
        private ILayerServices _layerServices;
        private IUndoRedoServices _undoRedoServices;
        private IToolServices _toolServices;
        private IInputServices _inputServices;
        private IModelServices _modelServices;
        private IModelViewServices _modelViewServices;
        private INotifyChangesService _notifyChangesServices;
        private IContextMenuService _contextMenuServices;
        private AdornerHandlingServices _adornerHandlingServices;
        private AdapterService _adapterService;

        protected DesignerServices(IContainerServices containerServices)
        {
            _containerServices = containerServices;
        }

        public IContainerServices ContainerServices { get { return _containerServices; } }

        public IViewportServices ViewportServices { get { return _viewportServices ?? (_viewportServices = _containerServices.GetExportedValue<IViewportServices>()); } }
        public ILayerServices LayerServices { get { return _layerServices ?? (_layerServices = _containerServices.GetExportedValue<ILayerServices>()); } }
        public IGestureDispatchServices GestureDispatchServices { get { return _containerServices.GetExportedValue<IGestureDispatchServices>(); } }
        public IUndoRedoServices UndoRedoServices { get { return _undoRedoServices ?? (_undoRedoServices = _containerServices.GetExportedValue<IUndoRedoServices>()); } }
        public IToolServices ToolServices { get { return _toolServices ?? (_toolServices = _containerServices.GetExportedValue<IToolServices>()); } }
        public IInputServices InputServices { get { return _inputServices ?? (_inputServices = _containerServices.GetExportedValue<IInputServices>()); } }
        public IModelServices ModelServices { get { return _modelServices ?? (_modelServices = _containerServices.GetExportedValue<IModelServices>()); } }
        public IModelViewServices ModelViewServices { get { return _modelViewServices ?? (_modelViewServices = _containerServices.GetExportedValue<IModelViewServices>()); } }
        public INotifyChangesService NotifyChangesServices { get { return _notifyChangesServices ?? (_notifyChangesServices = _containerServices.GetExportedValue<INotifyChangesService>()); } }
        public IContextMenuService ContextMenuServices { get { return _contextMenuServices ?? (_contextMenuServices = _containerServices.GetExportedValue<IContextMenuService>()); } }
        public AdornerHandlingServices AdornerHandlingServices { get { return _adornerHandlingServices ?? (_adornerHandlingServices = _containerServices.GetExportedValue<AdornerHandlingServices>()); } }
        public AdapterService AdapterService { get { return _adapterService ?? (_adapterService = _containerServices.GetExportedValue<AdapterService>()); } }

        public bool IsDisposed { get; private set; }

        /// <summary>The document this designer edits.</summary>
        public abstract DataObject EditedDocument { get; }

        /// <summary>The size of the root's viewport in model units.</summary>
        public abstract Dimensions RootModelViewport { get; }

        public abstract DataObjectTree Tree { get; }

        /// <summary>The root model shown on the surface: the first root of the model services.</summary>
        public virtual DataObject ModelRoot { get { return ModelServices.RootModels.FirstOrDefault(); } }

        /// <summary>The model that new elements go into; by default the root.</summary>
        public virtual DataObject ModelTargetRoot { get { return ModelRoot; } }

        public virtual UIElement ModelTargetRootVisual { get { return ToVisual(ModelTargetRoot); } }

        /// <summary>The visuals under a host point, topmost first, within the target root's visual.</summary>
        public IEnumerable<UIElement> GetVisualsAt(Point point)
        {
            var root = ModelTargetRootVisual;
            return root == null ? Enumerable.Empty<UIElement>() : System.Windows.Media.VisualTreeHelper.FindElementsInHostCoordinates(point, root);
        }

        /// <summary>Raised when an opened (inline edit) transaction should be closed.</summary>
        public event EventHandler<ShouldCloseOpenedTransactionEventArgs> ShouldCloseOpenedTransaction
        {
            add
            {
                bool wasEmpty = _shouldCloseOpenedTransaction == null;
                _shouldCloseOpenedTransaction += value;
                if (wasEmpty) ShouldCloseOpenedTransactionNotEmpty();
            }
            remove
            {
                _shouldCloseOpenedTransaction -= value;
                if (_shouldCloseOpenedTransaction == null) ShouldCloseOpenedTransactionEmpty();
            }
        }
        private EventHandler<ShouldCloseOpenedTransactionEventArgs> _shouldCloseOpenedTransaction;

        public void RaiseShouldCloseOpenedTransaction(CloseOpenedTransactionReason reason)
        {
            var handler = _shouldCloseOpenedTransaction;
            if (handler != null) handler(this, new ShouldCloseOpenedTransactionEventArgs(reason));
        }

        /// <summary>Raises ShouldCloseOpenedTransaction for the reason, on behalf of the sender of the event that calls for it.</summary>
        public void NotifyShouldCloseOpenedTransaction(object sender, CloseOpenedTransactionReason reason)
        {
            RaiseShouldCloseOpenedTransaction(reason);
        }

        /// <summary>Called when the first handler subscribes to ShouldCloseOpenedTransaction.</summary>
        protected virtual void ShouldCloseOpenedTransactionNotEmpty() { }

        /// <summary>Called when the last handler unsubscribes from ShouldCloseOpenedTransaction.</summary>
        protected virtual void ShouldCloseOpenedTransactionEmpty() { }

        public FrameworkElement ToVisual(DataObject model)
        {
            return model == null ? null : ModelViewServices.GetViewFor(model) as FrameworkElement;
        }

        public UIElement GetViewFor(DataObject model)
        {
            return ToVisual(model);
        }

        /// <summary>Runs the action as one undoable step, or inside the transaction already open.</summary>
        public void ExecuteInsideTransaction(string name, Action action)
        {
            ExecuteInsideTransaction(name, () => { action(); return true; });
        }

        public T ExecuteInsideTransaction<T>(string name, Func<T> action)
        {
            if (UndoRedoServices.IsTransactionInProgress)
                return action();
            var transaction = UndoRedoServices.BeginTransaction(name);
            try
            {
                T result = action();
                transaction.CommitChanges();
                return result;
            }
            catch
            {
                transaction.RejectChanges();
                throw;
            }
        }

        public virtual bool IsValidChild(DataObject obj) { return false; }

        public virtual bool OnRemoveChild(DataObject obj) { return false; }

        /// <summary>Removes the element from its parent, as the designer does it (OnRemoveChild); false when it cannot.</summary>
        public bool RemoveChild(DataObject obj) { return OnRemoveChild(obj); }

        public virtual DataObject GetParent(DataObject target)
        {
            var node = target == null ? null : Tree.Find(target);
            return node == null || node.Parent == null ? null : node.Parent.Model;
        }

        public virtual bool IsSelectable(DataObject model)
        {
            return model != null && model != ModelRoot && model != ModelTargetRoot;
        }

        public virtual bool IsSelectableBySelectionBox(DataObject model)
        {
            return IsSelectable(model);
        }

        public virtual DataObject GetHitModel(Point position, Func<DataObject, bool> acceptCondition)
        {
            return ModelViewServices.GetModelsAt(position, acceptCondition).FirstOrDefault();
        }

        /// <summary>Every model under the position, the unselectable ones too.</summary>
        public virtual IEnumerable<DataObject> GetUnfilteredHitModel(Point position)
        {
            return ModelViewServices.GetModelsAt(position, model => true);
        }

        public abstract void SelectAll();

        public abstract void SelectNone();

        public virtual void DeleteSelectedElements() { }

        public abstract void FocusDesignSurface();

        /// <summary>The bounds of the document's content in model-view coordinates.</summary>
        public abstract Rect GetContentBounds();

        /// <summary>The content bounds plus the root's viewport.</summary>
        public virtual Rect GetContentViewportBounds()
        {
            Rect bounds = GetContentBounds();
            Dimensions viewport = RootModelViewport;
            bounds.Union(new Rect(0, 0, viewport.Width, viewport.Height));
            return bounds;
        }

        public void TranslateToCover(Bounds bounds, double margin)
        {
            TranslateToCover(bounds, margin, margin, Direction.Any);
        }

        /// <summary>
        /// Scrolls the viewport so that the bounds, widened by the margins, are in view. A negative
        /// margin leaves that axis alone. When the widened bounds are larger than the viewport, the
        /// side they move towards (Right/Down) is kept in view, otherwise the left/top side.
        /// </summary>
        public void TranslateToCover(Bounds bounds, double horizontalMargin, double verticalMargin, Direction direction)
        {
            Rect viewport = ViewportServices.Viewport;
            double dx = horizontalMargin < 0 ? 0 : CoverOffset(viewport.Left, viewport.Right, bounds.Left - horizontalMargin, bounds.Right + horizontalMargin, direction == Direction.Right);
            double dy = verticalMargin < 0 ? 0 : CoverOffset(viewport.Top, viewport.Bottom, bounds.Top - verticalMargin, bounds.Bottom + verticalMargin, direction == Direction.Down);
            if (dx != 0 || dy != 0)
            {
                Point center = ViewportServices.ViewportCenter;
                ViewportServices.ViewportCenter = new Point(center.X + dx, center.Y + dy);
            }
        }

        private static double CoverOffset(double viewStart, double viewEnd, double start, double end, bool keepEnd)
        {
            double toEnd = end > viewEnd ? end - viewEnd : 0;
            double toStart = start < viewStart + toEnd ? start - viewStart : toEnd;
            return keepEnd ? (end > viewEnd ? toEnd : toStart) : toStart;
        }

        public virtual void ToggleGuidesVisibility() { }

        public virtual void SendToBack(ICollection<DataObject> elements) { }
        public virtual void SendBackward(ICollection<DataObject> elements) { }
        public virtual void BringToFront(ICollection<DataObject> elements) { }
        public virtual void BringForward(ICollection<DataObject> elements) { }

        public virtual void MoveUp(HashSet<DataObject> selection, bool smallStep) { }
        public virtual void MoveDown(HashSet<DataObject> selection, bool smallStep) { }
        public virtual void MoveLeft(HashSet<DataObject> selection, bool smallStep) { }
        public virtual void MoveRight(HashSet<DataObject> selection, bool smallStep) { }

        public void Dispose()
        {
            if (IsDisposed) return;
            Dispose(true);
            IsDisposed = true;
        }

        protected virtual void Dispose(bool isDisposing) { }
    }
}
