/*
 * Implements IDocumentEditor as a WPF control that forwards each editing command to the
 * DesignerServices a subclass hands over. Every command and Can flag reads the private Editing
 * gate, which is null before ConfigureDesignerServices, after the services are disposed, and while
 * IsEditingEnabled is false. In that state the Can flags are false, IsSelectionEmpty is true and
 * the commands do nothing. Zoom moves by a factor of 1.25 per step and is clamped to the
 * viewport's limits. Dispose runs only once and drops the services, after which every command is a
 * no-op.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents
{
    /// <summary>
    /// The editor control of one open document (the flow and view designers). The document's
    /// commands go to the designer services that the subclass hands over in ConfigureDesignerServices;
    /// before that, and while editing is disabled, they do nothing.
    /// </summary>
    public abstract class DocumentDesigner : Control, IDocumentEditor
    {
        /// <summary>
        /// The factor for each zoom step: 100 becomes 125 and then 156.25 when zooming in, and 100
        /// becomes 80 when zooming out.
        /// </summary>
        private const double ZoomStep = 1.25;

        private OpenItem _document;
        private DesignerServices _services;
        private bool _disposed;

        /// <summary>Raised once the designer's surface is initialized.</summary>
        public new event EventHandler Initialized;

        public OpenItem Document
        {
            get { return _document; }
            set
            {
                // Assigning the same reference changes nothing, so OnDocumentChanged only ever
                // sees a real change, with the old and new document.
                if (_document == value) return;
                var old = _document;
                _document = value;
                OnDocumentChanged(old, value);
            }
        }

        public Control EditorControl { get { return this; } }

        public abstract bool IsInitalized { get; }

        /// <summary>The commands run only while this is true.</summary>
        protected virtual bool IsEditingEnabled { get { return IsInitalized; } }

        /// <summary>
        /// Evaluated afresh on every read, so disposal of the services or a change of
        /// IsEditingEnabled takes effect on the next command without any notification.
        /// </summary>
        private DesignerServices Editing { get { return _services != null && !_services.IsDisposed && IsEditingEnabled ? _services : null; } }

        public bool CanUndo { get { return Editing != null && Editing.UndoRedoServices.CanUndo; } }
        public bool CanRedo { get { return Editing != null && Editing.UndoRedoServices.CanRedo; } }
        public bool CanCut { get { return Editing != null && Editing.ClipboardServices.CanCut; } }
        public bool CanCopy { get { return Editing != null && Editing.ClipboardServices.CanCopy; } }
        public bool CanPaste { get { return Editing != null && Editing.ClipboardServices.CanPaste; } }
        public bool CanDuplicate { get { return Editing != null && Editing.ClipboardServices.CanDuplicate; } }
        public bool InteractiveOperationInProgress { get { return Editing != null && Editing.InteractiveOperationsServices.OperationInProgress; } }
        /// <summary>
        /// The opposite default to the Can flags: with no usable services, the selection is
        /// reported empty.
        /// </summary>
        public bool IsSelectionEmpty { get { return Editing == null || Editing.SelectionServices.IsSelectionEmpty; } }
        /// <summary>
        /// 100 is actual size, so any other zoom value enables ZoomToActualSize.
        /// </summary>
        public bool CanZoomToActualSize { get { return Editing != null && Editing.ViewportServices.Zoom != 100; } }
        public bool CanZoomOut { get { return Editing != null && Editing.ViewportServices.Zoom > Editing.ViewportServices.ZoomMinimum; } }
        public bool CanZoomIn { get { return Editing != null && Editing.ViewportServices.Zoom < Editing.ViewportServices.ZoomMaximum; } }

        bool IDocumentEditor.IsVisible
        {
            get { return Visibility == Visibility.Visible; }
            // false collapses the control, so it takes no layout space, rather than only hiding
            // it.
            set { Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>The subclass calls this with its surface's services once they exist.</summary>
        protected void ConfigureDesignerServices(DesignerServices services)
        {
            _services = services;
        }

        /// <summary>Handler for the surface's Initialized event: raises this designer's Initialized.</summary>
        protected void OnInitialized(object sender, EventArgs e)
        {
            var handler = Initialized;
            // Re-raised with this designer as sender and EventArgs.Empty, so the surface's own
            // arguments are not passed on.
            if (handler != null) handler(this, EventArgs.Empty);
        }

        protected virtual void OnDocumentChanged(OpenItem oldDocument, OpenItem newDocument) { }

        /// <summary>The folder a snapshot of the document is written to: the given one.</summary>
        protected string GetSnapshotDropFolder(string defaultFolder, IEnvironmentServices environment, OpenItem document)
        {
            return defaultFolder;
        }

        public void Undo() { if (CanUndo) Editing.UndoRedoServices.Undo(); }
        public void Redo() { if (CanRedo) Editing.UndoRedoServices.Redo(); }
        public void Cut() { if (CanCut) Editing.ClipboardServices.Cut(); }
        public void Copy() { if (CanCopy) Editing.ClipboardServices.Copy(); }
        public void Paste() { if (CanPaste) Editing.ClipboardServices.Paste(); }
        /// <summary>
        /// Unlike Paste(), this overload checks only Editing and not CanPaste.
        /// </summary>
        public void Paste(string text) { if (Editing != null) Editing.ClipboardServices.Paste(text); }
        public void Duplicate() { if (CanDuplicate) Editing.ClipboardServices.Duplicate(); }
        public void SelectAll() { if (Editing != null) Editing.SelectAll(); }
        public void SelectNone() { if (Editing != null) Editing.SelectNone(); }
        public void Delete() { if (Editing != null) Editing.DeleteSelectedElements(); }
        /// <summary>
        /// The services receive the current selection, read at the moment of the call.
        /// </summary>
        public void BringToFront() { if (Editing != null) Editing.BringToFront(Editing.SelectionServices.Selection); }
        public void BringForward() { if (Editing != null) Editing.BringForward(Editing.SelectionServices.Selection); }
        public void SendToBack() { if (Editing != null) Editing.SendToBack(Editing.SelectionServices.Selection); }
        public void SendBackward() { if (Editing != null) Editing.SendBackward(Editing.SelectionServices.Selection); }
        public void ToggleGuidesVisibility() { if (Editing != null) Editing.ToggleGuidesVisibility(); }

        public void ZoomToActualSize() { if (Editing != null) Editing.ViewportServices.Zoom = 100; }
        /// <summary>
        /// Multiplies and clamps: with a maximum of 500, zoom 400 becomes 500 and zoom 450 becomes
        /// min(562.5, 500) = 500; at the maximum, CanZoomIn is false and nothing happens.
        /// </summary>
        public void ZoomIn() { if (CanZoomIn) Editing.ViewportServices.Zoom = Math.Min(Editing.ViewportServices.Zoom * ZoomStep, Editing.ViewportServices.ZoomMaximum); }
        /// <summary>
        /// Divides and clamps to ZoomMinimum: 100 becomes 80, and a result below the minimum is
        /// raised to the minimum.
        /// </summary>
        public void ZoomOut() { if (CanZoomOut) Editing.ViewportServices.Zoom = Math.Max(Editing.ViewportServices.Zoom / ZoomStep, Editing.ViewportServices.ZoomMinimum); }

        public virtual void ProcessOpen(object parameter) { }
        public abstract void Run(bool fromStart);
        public abstract DocRef AddImage(double locationX, double locationY, string imagePath, bool multiples);
        public abstract void AddImageBackground(string imagePath);
        public abstract void TakeSnapshot(string defaultFolder, bool forceUseOfDefaultFolder, Action<string, byte[]> callback, bool includeAnnotations = true);

        public void TakeSnapshot(string defaultFolder, Action<string, byte[]> callback)
        {
            // Passes forceUseOfDefaultFolder as false and leaves includeAnnotations at its default
            // of true.
            TakeSnapshot(defaultFolder, false, callback);
        }

        public void Dispose()
        {
            if (_disposed) return;
            // The flag is set before Dispose(true) runs, so a second call returns at once even if
            // an override throws.
            _disposed = true;
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Clearing the services makes Editing null, so every command and Can flag behaves as
            // if the services had never been configured.
            _services = null;
        }
    }
}
