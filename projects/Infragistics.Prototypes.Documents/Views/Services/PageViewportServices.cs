/*
 * Wraps a ViewportEditor for the view designer and republishes its changes as one ViewportChanged
 * event. Each public Change* action sets _isUpdating, runs the editor change, usually inside an
 * undo transaction, and then notifies once. Editor events raised during such an action are
 * therefore ignored. Editor events raised during undo or redo are queued and flushed when the
 * transaction ends. The class also listens for the scene content's tree node becoming dirty,
 * waiting for the root model to reach the visual tree if the node doesn't exist yet. When
 * responsive mode is off, each notification may store the current device and viewport size as
 * project defaults.
 */
using System;
using System.Windows;
using Infragistics.Designers.Layers;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Platforms;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    /// <summary>
    /// Handles view port changes.
    /// </summary>
    public class PageViewportServices
    {
        private readonly ViewDesignerServices _services;
        private readonly ViewportEditor _viewportEditor;
        /// <summary>
        /// Set when the editor changes during undo or redo. Each notification clears it.
        /// </summary>
        private bool _notifyViewportChangedQueued;
        /// <summary>
        /// True while a Change* action runs, so the editor's own ViewportChanged doesn't produce a
        /// second notification.
        /// </summary>
        private bool _isUpdating;

        public PageViewportServices(ViewDesignerServices services, ViewportEditor viewportEditor)
        {
            _services = services;
            _viewportEditor = viewportEditor;
            _viewportEditor.ViewportChanged += OnViewportChanged;
            _services.UndoRedoServices.Ended += OnTransactionEnded;
            // The content node is missing until the content is rendered. In that case the
            // constructor waits for RootModelAddedToVisualTree instead of hooking BecameDirty.
            _contentNode = _services.Tree.Find(services.SceneView.Content);
            if (_contentNode == null)
            {
                _services.ModelViewServices.RootModelAddedToVisualTree += OnRootModelAddedToVisualTree;
            }
            else
            {
                _contentNode.BecameDirty += OnContentBecameDirty;
            }
        }

        #region Properties

        /// <summary>
        /// Read-only pass-throughs of the editor's current state.
        /// </summary>
        public Dimensions CanvasSize
        {
            get { return _viewportEditor.VisualCanvasSize; }
        }

        public Dimensions ViewPortSize
        {
           get { return _viewportEditor.ViewPortSize; }
        }

        public DeviceOrientation CurrentOrientation
        {
            get { return _viewportEditor.CurrentOrientation; }
        }

        public Device CurrentDevice
        {
            get { return _viewportEditor.CurrentDevice; }
        }

        public bool AutoHeightCanvas { get { return _viewportEditor.AutoHeightCanvas; } }
        public bool AutoWidthCanvas { get { return _viewportEditor.AutoWidthCanvas; } }

        public bool FitCanvasToViewportWidth { get { return _viewportEditor.FitCanvasToViewportWidth; } }
        public bool FitCanvasToViewportHeight { get { return _viewportEditor.FitCanvasToViewportHeight; } }

        #endregion

        #region Actions

        /// <summary>
        /// Resizes the "viewport", so that the canvas would fit to the new dimensions of the device.
        /// </summary>
        /// <param name="viewportSize">Empty if not to be fitted to the just chosen, size of the current target device.</param>
        public bool ChangeDevice(Device device, Dimensions viewportSize = default(Dimensions), DeviceOrientation orientation = default(DeviceOrientation))
        {
            // Returns false when the device is unchanged, without opening a transaction or
            // notifying. Otherwise it returns true.
            if (device == _viewportEditor.CurrentDevice)
                return false;

            // The finally block resets the flag even if the editor or the commit throws. In that
            // case the exception propagates and no notification is raised.
            _isUpdating = true;
            try
            {
                using (var tx =_services.UndoRedoServices.BeginTransaction(SR.TransactionChangePlatform))
                {
                    _viewportEditor.ChangeDevice(device, viewportSize, orientation);
                    tx.CommitChanges();
                }
            }
            finally
            {
                _isUpdating = false;
            }

            // Runs after the flag is cleared and the transaction is disposed, so listeners see the
            // committed state.
            NotifyViewportChanged();

            return true;
        }

        private void UpdateProjectViewportDefaults()
        {
            // The viewport size is taken from the content viewbox's actual size rather than from
            // the editor.
            var device = _viewportEditor.CurrentDeviceInfo;
            var viewportSize = _services.View.Content.Viewbox.ActualSize;
            var md = _services.ControlDesignServices.GetMetadata<IViewDesignMetadata>(_services.View);
            // Defaults are written only when the view's metadata allows it and the user is editing
            // the first scene and keyframe.
            if (md.UpdatesProjectDefaultViewportSettings && _services.IsEdittingFirstSceneAndKeyframe())
            {
                _services.EnvironmentServices.SetDefaultViewport(device, viewportSize, _services.EnvironmentServices.ActiveProject);
            }
        }

        public bool ChangeOrientation(DeviceOrientation selected, Dimensions viewportSize = default(Dimensions))
        {
            if (selected == _viewportEditor.CurrentOrientation)
                return false;

            _isUpdating = true;
            try
            {
                using (var tx = _services.UndoRedoServices.BeginTransaction(SR.TransactionChangeOrientation))
                {
                    // The current device is passed so the editor can resolve the dimensions for
                    // the new orientation.
                    _viewportEditor.ChangeOrientation(selected, CurrentDevice, viewportSize);
                    tx.CommitChanges();
                }
            }
            finally
            {
                _isUpdating = false;
            }

            NotifyViewportChanged();

            return true;
        }

        public void ChangeCanvasSize(int width, int height, bool createTx = true)
        {
            // The responsive flag is read when op runs, not when the lambda is created.
            Action op = () =>
                _viewportEditor.ChangeCanvasSize(width, height, _services.ResponsiveServices.IsResponsiveEnabled);

            _isUpdating = true;
            try
            {
                // Passing false lets a caller fold the change into its own transaction. The
                // notification is still raised.
                if (createTx)
                {
                    using (var tx = _services.UndoRedoServices.BeginTransaction(SR.TransactionChangeCanvasSize))
                    {
                        op.Invoke();
                        tx.CommitChanges();
                    }
                }
                else
                {
                    op.Invoke();
                }
            }
            finally
            {
                _isUpdating = false;
            }

            NotifyViewportChanged();
        }

        public void ChangeViewportSize(bool empty, int width, int height, bool createTx = true,
                                       bool forceFitWidth = false, bool forceFitHeight = false,
                                       bool suppressVerticalFitting = false, bool suppressHorizontalFitting = false)
        {
            Action op = () =>
                _viewportEditor.ChangeViewportSize(empty, width, height, forceFitWidth, forceFitHeight, true, suppressVerticalFitting, suppressHorizontalFitting);
            

            _isUpdating = true;
            try
            {
                if (createTx)
                {
                    using (var tx = _services.UndoRedoServices.BeginTransaction(SR.TransactionChangeViewportSize))
                    {
                        op.Invoke();
                        tx.CommitChanges();
                    }
                }
                else
                {
                    op.Invoke();
                }
            }
            finally
            {
                _isUpdating = false;
            }

            NotifyViewportChanged();
        }

        /// <summary>
        /// Unlike the other actions, createTx defaults to false, so offset changes run without
        /// their own transaction unless asked. When one is opened, it reuses the viewport-size
        /// transaction title.
        /// </summary>
        public void ChangeOffset(Position newOffset, bool createTx = false)
        {
            Action op = () => _viewportEditor.ChangeOffset(newOffset);

            _isUpdating = true;
            try
            {
                if (createTx)
                {
                    using (var tx = _services.UndoRedoServices.BeginTransaction(SR.TransactionChangeViewportSize))
                    {
                        op.Invoke();
                        tx.CommitChanges();
                    }
                }
                else
                {
                    op.Invoke();
                }
            }
            finally
            {
                _isUpdating = false;
            }

            NotifyViewportChanged();
        }

        #endregion

        #region Event Handlers

        private void OnViewportChanged(object sender, EventArgs args)
        {
            // During undo or redo the notification is deferred rather than dropped. For example,
            // undoing a canvas resize raises this event, which sets the queue flag, and
            // OnTransactionEnded then notifies.
            if (_services.UndoRedoServices.IsUndoRedo)
            {
                _notifyViewportChangedQueued = true;
                return;
            }

            // Events raised while a Change* action runs are skipped, because that action notifies
            // itself afterwards.
            if (!_isUpdating)
                NotifyViewportChanged();
        }

        private void OnTransactionEnded(object sender, UndoableTransactionEndedEventArgs e)
        {
            // Ended fires for every transaction, but it only notifies when a change was queued and
            // no action is in progress.
            if (_notifyViewportChangedQueued && !_isUpdating)
                NotifyViewportChanged();
        }

        private void OnRootModelAddedToVisualTree(object sender, RenderedViewEventArgs e)
        {
            // Roots other than the current scene content are ignored.
            if (e.DataObject == _services.SceneView.Content)
            {
                // Unhooks any earlier node so the handler is never attached twice.
                if (_contentNode != null)
                    _contentNode.BecameDirty -= OnContentBecameDirty;
                _contentNode = _services.Tree.Find(_services.SceneView.Content);
                if (_contentNode != null)
                {
                    // Stops waiting once the node is found. If it is still missing, the
                    // subscription stays for a later root addition.
                    _services.ModelViewServices.RootModelAddedToVisualTree -= OnRootModelAddedToVisualTree;
                    _contentNode.BecameDirty += OnContentBecameDirty;
                    NotifyViewportChanged();
                }
            }
        }
        DataObjectTreeNode _contentNode;
        /// <summary>
        /// Compares the two bounds the tree reports for the content and notifies only when they
        /// differ. Equal rectangles raise nothing.
        /// </summary>
        void OnContentBecameDirty(object sender, EventArgs e)
        {
            var canvasSlackRect = Rect.Empty;
            var visualCanvasSlackRect = Rect.Empty;
            _services.Tree.GetBounds(_services.SceneView.Content, out canvasSlackRect, out visualCanvasSlackRect);
            if (canvasSlackRect != visualCanvasSlackRect)
                NotifyViewportChanged();
        }

        private void NotifyViewportChanged()
        {
            // Clearing the queue first keeps a later transaction end from repeating this
            // notification.
            _notifyViewportChangedQueued = false;

            // In responsive mode the project default viewport is never updated from here.
            if (!_services.ResponsiveServices.IsResponsiveEnabled)
            {
                UpdateProjectViewportDefaults();
            }

            // Raised after any defaults update, so subscribers see project defaults already in
            // sync.
            if (ViewportChanged != null)
                ViewportChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised at the end of each Change* call that completes without throwing. It is also
        /// raised for editor changes made outside those calls, for flushed undo or redo changes,
        /// for mismatched content bounds, and once when the content node first appears.
        /// </summary>
        public event EventHandler<EventArgs> ViewportChanged;

        #endregion
    }
}
