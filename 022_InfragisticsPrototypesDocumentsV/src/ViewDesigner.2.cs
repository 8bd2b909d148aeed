/*
 * Hosts a view designer control inside the template's "Container" border and keeps it bound to the
 * open document's View. Applying the template and every IsDesignMode change both call
 * ConfigureDesigner, which builds a new control, wires its Closed and surface Initialized events,
 * then calls ConfigureView to load the view, set up change tracking and pass the design services
 * on. Host requests such as opening a scene or transition, previewing, exporting a snapshot or
 * dropping images are forwarded to the control's DesignServices. Opening is deferred: ProcessOpen
 * stores a closure in _processOpen and runs it only once the designer is in the visual tree and
 * the surface has initialized.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.IO;
using System.ComponentModel;
using Infragistics.Controls;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Models.Data;
using Infragistics.Controls.Interactions;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.UX;


namespace Infragistics.Prototypes.Documents.Views
{
    [TemplatePart(Name = "Container", Type = typeof(Border))]
    [TemplatePart(Name = "DesignCanvas", Type = typeof(Canvas))]
    public sealed class ViewDesigner : DocumentDesigner
    {
        #region Private members

        /// <summary>
        /// Template part "Container"; while it is null, ConfigureDesigner and ConfigureView do
        /// nothing.
        /// </summary>
        private Border _container;
        /// <summary>
        /// Created by ConfigureDesigner and replaced on each later call; null until a template with
        /// a Container part has been applied.
        /// </summary>
        private ViewDesignerControl _designerControl;
        /// <summary>
        /// Copied into each new designer control only when it is created, so Configure must run
        /// before the template is applied, or before design mode changes, for the value to reach
        /// the control.
        /// </summary>
        private FrameworkElement _renderOwner;
        /// <summary>
        /// Pending open action built by ProcessOpen; it clears itself after running, and the Loaded
        /// and Initialized handlers skip it when it is null.
        /// </summary>
        private Action _processOpen;

        #endregion Private members

        #region Dependency properties
        /// <summary>
        /// Identifies the <see cref="IsDesignMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsDesignModeProperty = DependencyProperty.Register(
            "IsDesignMode",
            typeof(bool),
            typeof(ViewDesigner),
            new PropertyMetadata(false, OnIsDesignModeChanged));

        #endregion // Dependency properties

        #region Constructor
        public ViewDesigner()
        {
            // Lets the theme style for ViewDesigner supply the template that holds the Container
            // part.
            DefaultStyleKey = typeof(ViewDesigner);
        } 
        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Determines whether the designer is in design mode.
        /// </summary>
        /// <returns>True if the designer is in design mode; otherwise, false.</returns>
        public bool IsDesignMode
        {
            get
            {
                return (bool)GetValue(ViewDesigner.IsDesignModeProperty);
            }
            set
            {
                SetValue(ViewDesigner.IsDesignModeProperty, value);
            }
        }

        public ViewDesignSurface Surface
        {
            get
            {
                // With no control yet, applying the template creates one, so callers can reach the
                // surface before the designer has loaded.
                if (_designerControl == null)
                {
                    this.ApplyTemplate();
                }
                // Still null when the template has no Container part.
                if (_designerControl == null)
                {
                    return null;
                }
                return _designerControl.Surface;
            }
        }

        public View View
        {
            get
            {
                var document = Document;
                if (document == null)
                {
                    return null;
                }
                // The as cast yields null when the document content is not a View.
                return Document.Content as View;
            }
        }

        public override bool IsInitalized
        {
            get
            {
                // Reading Surface may apply the template as a side effect.
                return Surface != null && Surface.IsInitialized;
            }
        }

        internal ViewDesignerControl DesignerControl
        {
            get { return _designerControl; }
        }

        protected override bool IsEditingEnabled
        {
            get
            {
                // Short-circuits, so Surface.Services is read only after the surface exists and is
                // initialized.
                return IsInitalized &&
                       Surface.Services.IsEditingEnabled;
            }
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Only stores the owner; a control that already exists keeps its old RenderOwner.
        /// </summary>
        public void Configure(FrameworkElement renderOwner)
        {
            _renderOwner = renderOwner;
        }

        public override void OnApplyTemplate()
        {
            // A template without this part leaves _container null, and no designer control is
            // built.
            _container = GetTemplateChild("Container") as Border;

            // The designer control is built before base.OnApplyTemplate runs.
            ConfigureDesigner();

            base.OnApplyTemplate();
        }

        #region Document events

        /// <summary>
        /// A null param does nothing. A SceneTransitionReference opens a transition. Any other
        /// value is read as a scene id; for example, "s2" with no matching scene opens
        /// View.DefaultScene instead.
        /// </summary>
        public override void ProcessOpen(object param)
        {
            if (param != null)
            {
                _processOpen = () =>
                {
                    var transitionReference = param as SceneTransitionReference;
                    if (transitionReference != null)
                    {
                        ProcessOpen(transitionReference);
                    }
                    else
                    {
                        Scene scene = View.Scenes.FirstOrDefault(s => s.Id == (string)param);
                        ProcessOpen(scene ?? View.DefaultScene);
                    }
                    // Cleared so later Loaded or Initialized events do not replay the open.
                    this._processOpen = null;
                };
                // Off the tree, the open waits for Loaded, whose handler then also checks that the
                // surface has initialized.
                if (!this.IsInVisualTree(true))
                {
                    this.Loaded += this.ProcessOpenAfterLoaded;
                    return;
                }
                // Already in the tree; the open still waits until the surface has initialized.
                if (!this.Surface.IsInitialized)
                {
                    this.Surface.Initialized += this.ProcessOpenAfterInitialized;
                    return;
                }
                _processOpen();
            }
        }

        private void ProcessOpen(Scene scene)
        {
            // Skips editing once the design services are disposed.
            if (!_designerControl.DesignServices.IsDisposed)
            {
                _designerControl.DesignServices.SceneEditorServices.EditScene(scene);
            }
        }

        private void ProcessOpen(SceneTransitionReference transitionReference)
        {
            // Finds the source scene by id, then asks for the transition matching the trigger,
            // event name and condition; if none matches, a popup shows SR.TransitionNotFound
            // instead.
            var source = View.Scenes.FirstOrDefault(s => s.Id == transitionReference.Source);
            var transition = _designerControl.DesignServices.SceneEditorServices.GetTransition(source, transitionReference.Trigger, transitionReference.EventName, transitionReference.Condition);
            if (transition != null)
            {
                _designerControl.DesignServices.SceneEditorServices.EditTransition(transition);
            }
            else
            {
                _designerControl.DesignServices.NotificationServices.InformPopup(SR.TransitionNotFound);
            }
        }

        private void ProcessOpenAfterLoaded(object sender, RoutedEventArgs e)
        {
            // If ProcessOpen subscribed several times before load, the first handler runs the
            // latest closure and clears it, so the others find null and only unsubscribe.
            if (this._processOpen != null)
            {
                if (this.Surface.IsInitialized)
                {
                    this._processOpen();
                }
                else
                {
                    this.Surface.Initialized += this.ProcessOpenAfterInitialized;
                }
            }
            // Unsubscribes one subscription per run, so each subscription fires once.
            this.Loaded -= this.ProcessOpenAfterLoaded;
        }

        private void ProcessOpenAfterInitialized(object sender, EventArgs e)
        {
            if (this._processOpen != null)
            {
                this._processOpen();
            }
            // Unsubscribes so the handler fires once per subscription.
            this.Surface.Initialized -= this.ProcessOpenAfterInitialized;
        }

        public override void Run(bool fromStart)
        {
            // Does nothing until the control and its services exist; fromStart picks a preview
            // from the first state rather than the current one.
            if (_designerControl != null && _designerControl.DesignServices != null)
            {
                if (fromStart)
                {
                    _designerControl.DesignServices.PreviewServices.PreviewFromStart();
                }
                else
                {
                    _designerControl.DesignServices.PreviewServices.PreviewFromCurrentState();
                }
            }
        }

        #endregion // Document events

        #region Export events

        public override void TakeSnapshot(string defaultFolder, bool forceUseOfDefaultFolder, Action<string, byte[]> callback, bool includeAnnotations = true)
        {
            var environmentServices = _designerControl.DesignServices.EnvironmentServices;
            var sceneEditorServices = _designerControl.DesignServices.SceneEditorServices;
            var exportServices = _designerControl.DesignServices.ExportServices;

            // With no active document, no export runs and the callback is never called.
            OpenItem openItem = environmentServices.ActiveDocument;
            if (openItem != null)
            {
                // Uses defaultFolder as is when forced; otherwise GetSnapshotDropFolder chooses
                // the folder.
                var targetFolder = forceUseOfDefaultFolder ? defaultFolder : GetSnapshotDropFolder(defaultFolder, environmentServices, openItem);
                // Exports the current scene at its current key frame. On success the callback gets
                // Item2 as the string and Item1 as the bytes, swapping the tuple order; on failure
                // it gets (null, null).
                exportServices.ExportAsImage(
                    environmentServices.ActiveProject,
                    targetFolder,
                    openItem.File.Content,
                    sceneEditorServices.CurrentScene.Id,
                    sceneEditorServices.CurrentKeyFrame.Id,
                    includeAnnotations,
                    x => { if (x.Succeeded) callback(x.Data.Item2, x.Data.Item1); else callback(null, null); });
            }
        }

        #endregion // Export events

        #region Add image

        public override void AddImage(
            double locationX,
            double locationY,
            string imagePath,
            bool multiples)
        {
            // Ignored until a designer control exists.
            if (DesignerControl == null) return;

            Point location = new Point
            {
                X = locationX,
                Y = locationY
            };

            // The coordinates become the drop point for the image file at imagePath.
            DesignerControl.DropImage(location, new FileInfo(imagePath), true);
        }

        #endregion // Add image

        #region Add image background

        public override void AddImageBackground(string imagePath)
        {
            // Ignored until a designer control exists; otherwise the path is forwarded unchanged.
            if (DesignerControl == null) return;

            DesignerControl.AddImageBackground(imagePath);
        }

        #endregion // Add image background

        /// <summary>
        /// Called when the active document has changed, such as switching from one document to another.
        /// </summary>
        protected override void OnDocumentChanged(OpenItem oldDocument, OpenItem newDocument)
        {
            // Loads the new document's view into the existing control instead of building a new
            // one.
            ConfigureView();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The base class is disposed first, then the hosted control if one was created.
            if (_designerControl != null)
            {
                _designerControl.Dispose();
            }
        }

        #endregion // Methods

        #region Dependency properties

        /// <summary>
        /// Handles the <see cref="ViewDesigner.IsDesignModeProperty"/> dependency property.
        /// </summary>
        /// <param name="sender">The object whose IsDesignMode property value was changed.</param>
        /// <param name="args">Arguments for the event handler.</param>
        private static void OnIsDesignModeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // Rebuilds the whole designer control whenever design mode flips.
            var designer = (ViewDesigner)sender;
            designer.ConfigureDesigner();
        }

        #endregion // Dependency properties

        #region Designer control

        private void ConfigureDesigner()
        {
            if (_container != null)
            {
                // Each call creates a new control, which replaces the previous one as the
                // container's child.
                _designerControl = new ViewDesignerControl
                {
                    RenderOwner = _renderOwner
                };
                _designerControl.Closed += OnDesignerControlClosed;
                _designerControl.Surface.UseToolboxDefaultMetadata = true;
                _container.Child = _designerControl;
                // Routes the surface's Initialized event to the base class handler, so the base
                // learns when the surface is ready.
                _designerControl.Surface.Initialized += base.OnInitialized;
                ConfigureView();
            }
        }

        private void OnDesignerControlClosed(object sender, EventArgs e)
        {
            // Closing the control asks the environment to close this document; the completion
            // callback ignores the result.
            _designerControl.DesignServices.EnvironmentServices.Close(Document, result => { });
        }

        private void ConfigureView()
        {
            if (_container != null && _designerControl != null)
            {
                // Falls back to a new empty page when there is no document or its content is not a
                // View.
                _designerControl.View = this.View ?? ViewDocumentServices.CreateEmptyPage();
                // Binds undo/redo change tracking to the current document, so this reruns on every
                // document change.
                _designerControl.DesignServices.UndoRedoServices.ConfigureChangeTracker(Document);
                this.ConfigureDesignerServices(_designerControl.DesignServices);
            }
        }

        #endregion // Designer control
    }
}
