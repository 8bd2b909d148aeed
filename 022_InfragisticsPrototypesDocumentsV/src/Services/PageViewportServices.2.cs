/*
 * Keeps a page's device, orientation, canvas size and viewbox consistent with one another and
 * copies the resulting viewport into the project's default viewport settings. Each public Change
 * method applies its edits inside one undo transaction, which is optional for canvas and viewport
 * size. While it runs it sets _disableDefaultsUpdates, so the property-change handlers don't write
 * defaults mid-edit. Each edit ends by clamping the viewbox offset and writing the defaults once
 * itself. The handlers subscribed in the constructor write defaults for edits made elsewhere and
 * raise ViewportChanged on every change.
 */
using System;
using System.Linq;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Platforms;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class PageViewportServices
    {
        private readonly ViewDesignerServices _services;

        public PageViewportServices(ViewDesignerServices services)
        {
            // Subscribes to the content, viewbox and device objects the view holds at
            // construction. No handler is detached in this class.
            _services = services;
            ((DataObject)_services.View.Content).PropertyChanged += ContentPropertyChanged;
            ((DataObject)_services.View.Content.Viewbox).PropertyChanged += ViewboxPropertyChanged;
            ((DataObject)_services.View.Device).PropertyChanged += DevicePropertyChanged;
        }

        /// <summary>
        /// Set while a Change method runs, so the three PropertyChanged handlers skip writing
        /// project defaults; the edit writes them once at its end instead.
        /// </summary>
        private bool _disableDefaultsUpdates = false;

        /// <summary>
        /// Read from the scene editor's current view, whereas the constructor subscribes to
        /// _services.View. The Change methods compare sizes against this content.
        /// </summary>
        private Content Content
        {
            get { return _services.SceneEditorServices.CurrentView.Content; }
        }

        private DeviceInfo DeviceInfo
        {
            get { return _services.SceneEditorServices.CurrentView.Device; }
        }

        private Device Device
        {
            get { return _services.View.CurrentDevice; }
        }

        /// <summary>
        /// Returns false and changes nothing when the device is already current. Otherwise it
        /// applies the switch as one undoable transaction and returns true.
        /// </summary>
        public bool ChangeDevice(Device device)
        {
            if (device == _services.PlatformServices.CurrentDevice)
            {
                return false;
            }

            _disableDefaultsUpdates = true;
            using (var tx = _services.UndoRedoServices.BeginTransaction(SR.TransactionChangePlatform))
            {
                _services.SceneEditorServices.UpdateViewObject(_services.SceneEditorServices.CurrentView, (page) =>
                {
                    page.Device.Id = device.Id;
                    // Devices without orientation support are forced to portrait.
                    page.Device.Orientation = device.SupportsOrientation ? device.DefaultOrientation : DeviceOrientation.Portrait;

                    // Captured before the viewbox is replaced, so the later check sees whether the
                    // old viewbox covered the whole canvas.
                    var currentViewport = page.Content.Viewbox.ActualSize;

                    if (page.Device.IsDefault)
                    {
                        // default device should always target full content, i.e.: not specify a any viewport
                        page.Content.Viewbox.Size = OptionalDimensions.Empty;
                        page.Content.Viewbox.Offset = default(Position);
                    }
                    else
                    {
                        // devices for which we show a chooser shouldn't target content but instead set a specific size
                        var newViewbox = device.DefaultViewport;
                        // Prefers an available viewport that exactly matches the current canvas,
                        // which keeps the canvas size unchanged; otherwise the device's
                        // DefaultViewport is used. Example: a 320x480 canvas keeps 320x480 if that
                        // size is available.
                        var viewports = _services.PlatformServices.GetAvailableViewports(device, page.Device.Orientation);
                        foreach (Dimensions viewport in viewports)
                        {
                            if (viewport.Width == Content.Width && viewport.Height == Content.Height)
                            {
                                newViewbox = viewport;
                                break;
                            }
                        }

                        // If the old viewbox spanned the whole canvas, the canvas is resized to
                        // the new viewbox; a canvas larger than its viewbox keeps its size.
                        // Example: a 320x480 viewbox on a 320x480 canvas with a new default of
                        // 375x667 makes the canvas 375x667.
                        bool changeViewport= (currentViewport.Width == Content.Width && currentViewport.Height == Content.Height);
                        if (changeViewport)
                        {
                            page.Content.Width = newViewbox.Width;
                            page.Content.Height = newViewbox.Height;
                        }
                        page.Content.Viewbox.Size = newViewbox;
                    }

                    // Runs after both sizes change, so the offset is clamped against the final
                    // canvas and viewbox.
                    AdjustViewboxOffsetToContent(page.Content);
                    UpdateProjectViewportDefaults(page.Device, page.Content.Viewbox.ActualSize);
                });

                tx.CommitChanges();
            }
            _disableDefaultsUpdates = false;
            return true;
        }

        /// <summary>
        /// Returns false for the orientation already in use. Otherwise it applies the change in one
        /// transaction and returns true.
        /// </summary>
        public bool ChangeOrientation(DeviceOrientation selected)
        {
            if (selected == _services.PlatformServices.CurrentOrientation)
            {
                return false;
            }

            _disableDefaultsUpdates = true;
            using (var tx = _services.UndoRedoServices.BeginTransaction(SR.TransactionChangeOrientation))
            {
                _services.SceneEditorServices.UpdateViewObject(_services.SceneEditorServices.CurrentView, (page) =>
                {
                    page.Device.Orientation = selected;

                    var currentViewport = page.Content.Viewbox.ActualSize;
                    // Decided before the viewbox changes: only a viewbox that covered the full
                    // canvas drags the canvas along.
                    var updateContent = currentViewport.Width == Content.Width && currentViewport.Height == Content.Height;

                    var viewports = _services.PlatformServices.GetAvailableViewports(Device, page.Device.Orientation);
                    bool changedViewport = false;
                    foreach (Dimensions viewport in viewports)
                    {
                        // Looks for the same viewport rotated. Example: a 320x480 viewbox becomes
                        // 480x320 if that size is available for the new orientation.
                        if (viewport.Width == currentViewport.Height && viewport.Height == currentViewport.Width)
                        {
                            changedViewport = true;
                            page.Content.Viewbox.Size = viewport;
                            break;
                        }
                    }

                    if (!changedViewport)
                    {
                        // Falls back to the first available viewport. First() throws
                        // InvalidOperationException if the list is empty.
                        page.Content.Viewbox.Size = viewports.First();
                    }

                    if (updateContent)
                    {
                        // let content fit to device viewport
                        page.Content.Width = page.Content.Viewbox.ActualSize.Width;
                        page.Content.Height = page.Content.Viewbox.ActualSize.Height;
                    }

                    AdjustViewboxOffsetToContent(page.Content);
                    UpdateProjectViewportDefaults(page.Device, page.Content.Viewbox.ActualSize);
                });

                tx.CommitChanges();
            }
            _disableDefaultsUpdates = false;
            return true;
        }

        /// <summary>
        /// Sets the canvas size and re-clamps the viewbox offset. Pass createTx as false when the
        /// caller already has an open transaction, so this change joins it instead of starting its
        /// own.
        /// </summary>
        public void ChangeCanvasSize(int width, int height, bool createTx = true)
        {
            var action = new Action(
                () =>
                _services.SetValueOrUpdateViewObjectIfFirstSceneAndKeyframe(
                    Content,
                    x =>
                    {
                        x.Width = width;
                        x.Height = height;
                        AdjustViewboxOffsetToContent(x);
                        UpdateProjectViewportDefaults(DeviceInfo, x.Viewbox.ActualSize);
                    }));

            _disableDefaultsUpdates = true;
            if (createTx)
            {
                using (var tx = _services.UndoRedoServices.BeginTransaction(SR.TransactionChangeCanvasSize))
                {
                    action();
                    tx.CommitChanges();
                }
            }
            else
            {
                action();
            }
            _disableDefaultsUpdates = false;
        }

        /// <summary>
        /// When the viewbox FitsToContent, the canvas gets the same width and height, so the two
        /// stay equal. With empty set to true the viewbox size is cleared, and width and height
        /// then only reach the canvas in that fits-to-content case.
        /// </summary>
        public void ChangeViewportSize(bool empty, int width, int height, bool createTx = true)
        {
            var action = new Action(
                () =>
                _services.SetValueOrUpdateViewObjectIfFirstSceneAndKeyframe(
                    Content,
                    x =>
                    {
                        if (x.Viewbox.FitsToContent)
                        {
                            x.Width = width;
                            x.Height = height;
                        }

                        x.Viewbox.Size = empty ? OptionalDimensions.Empty : new Dimensions(width, height);
                        AdjustViewboxOffsetToContent(x);
                        UpdateProjectViewportDefaults(DeviceInfo, x.Viewbox.ActualSize);
                    }));

            _disableDefaultsUpdates = true;
            if (createTx)
            {
                using (var tx = _services.UndoRedoServices.BeginTransaction(SR.TransactionChangeViewportSize))
                {
                    action();
                    tx.CommitChanges();
                }
            }
            else
            {
                action();
            }
            _disableDefaultsUpdates = false;
        }

        /// <summary>
        /// Writes defaults only when the view's design metadata allows it and the first scene and
        /// keyframe are being edited. Edits to later scenes or keyframes leave the project defaults
        /// unchanged.
        /// </summary>
        private void UpdateProjectViewportDefaults(DeviceInfo deviceInfo, Dimensions viewportSize)
        {
            var metadata = _services.ControlDesignServices.GetMetadata<IViewDesignMetadata>(_services.View);
            if (metadata.UpdatesProjectDefaultViewportSettings)
            {
                if (_services.IsEdittingFirstSceneAndKeyframe())
                {
                    _services.EnvironmentServices.SetDefaultViewport(deviceInfo, viewportSize, _services.EnvironmentServices.ActiveProject);
                }
            }
        }

        /// <summary>
        /// These handlers cover edits made outside the Change methods. They write defaults unless a
        /// Change method is running, and they raise ViewportChanged in every case.
        /// </summary>
        private void DevicePropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (!_disableDefaultsUpdates)
            {
                UpdateProjectViewportDefaults((DeviceInfo) sender, Content.Viewbox.ActualSize);
            }
            NotifyViewportChanged();
        }

        private void ViewboxPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (!_disableDefaultsUpdates)
            {
                UpdateProjectViewportDefaults(DeviceInfo, ((Viewbox) sender).ActualSize);
            }
            NotifyViewportChanged();
        }

        private void ContentPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (!_disableDefaultsUpdates)
            {
                UpdateProjectViewportDefaults(DeviceInfo, _services.View.Content.Viewbox.ActualSize);
            }
            NotifyViewportChanged();
        }

        /// <summary>
        /// Pulls the offset back so the viewbox stays inside the canvas, but never below zero. An
        /// empty viewbox size leaves the offset untouched. Example: canvas width 800 and viewbox
        /// width 320 at X 600 gives 920 &gt; 800, so X becomes 480; a viewbox 1000 wide gets X 0.
        /// </summary>
        private void AdjustViewboxOffsetToContent(Content content)
        {
            if (content.Viewbox.Size.HasValue)
            {
                var viewboxWidth = content.Viewbox.Size.Value.Width;
                var viewboxHeight = content.Viewbox.Size.Value.Height;
                var viewboxX = content.Viewbox.Offset.X;
                var viewboxY = content.Viewbox.Offset.Y;

                if ((viewboxWidth + content.Viewbox.Offset.X) > content.Width)
                {
                    viewboxX = Math.Max(0, (content.Width - viewboxWidth));
                }

                if ((viewboxHeight + content.Viewbox.Offset.Y) > content.Height)
                {
                    viewboxY = Math.Max(0, content.Height - viewboxHeight);
                }

                content.Viewbox.Offset = new Position(viewboxX, viewboxY);
            }
        }

        public event EventHandler<EventArgs> ViewportChanged;

        private void NotifyViewportChanged()
        {
            // Copies the delegate first, so an unsubscribe between the null check and the call
            // can't cause a NullReferenceException.
            var handler = ViewportChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
