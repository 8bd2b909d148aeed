using System;
using System.Linq;
using System.IO;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Interactions;
using System.Windows.Controls;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Views
{
    /// <summary>
    /// Both parts are looked up by name, but only "Container" is read. Without it no designer
    /// control is created, and Surface stays null.
    /// </summary>
    [TemplatePart(Name="Container", Type = typeof(Border))]
	[TemplatePart(Name="DesignCanvas", Type = typeof(Canvas))]
    public sealed class ViewDesigner : DocumentDesigner
    {
        private Border _container;
        private ViewDesignerControl _designerControl;
        private FrameworkElement _renderOwner;
        private Action _processOpen;

        public ViewDesigner()
        {
            this.DefaultStyleKey = typeof(ViewDesigner);
        }

        public ViewDesignSurface Surface
        {
            get 
            {
                // Applying the template here builds the designer control on first access. If the
                // template has no Container, the control is never created and this returns null.
                if (_designerControl == null)
                {
                    this.ApplyTemplate();
                }
                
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
                return (document == null) ? null : Document.Content as View;
            }
        }

        public event EventHandler<EventArgs> Closed;
        
        /// <summary>
        /// Returns a value indicating if the designer is initialized. You may recieve null references if you ask on interactions before initialization.
        /// </summary>
        public override bool IsInitalized
        {
            get
            {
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
                return IsInitalized && Surface.Services.IsEditingEnabled;
            }
        }

        // this should always consult the services flag, not the designer control. The  designer control should destroy its services on dispose..
        // however, it it doesn't then we want to ensure we know about that.
        private bool IsDesignerDisposed
        {
            get
            {
                // The checks run in this order so that a missing control or missing services
                // counts as disposed, and no null is dereferenced.
                return (_designerControl == null 
                    ||_designerControl.DesignServices == null
                    ||_designerControl.DesignServices.IsDisposed);
            }
        }
        /// <summary>
        /// Call this before the template is applied. The render owner is read only when
        /// ConfigureDesigner builds the control.
        /// </summary>
        public void Configure(FrameworkElement renderOwner)
        {
            _renderOwner = renderOwner;
        }

        /// <summary>
        /// The designer control is created here, before the base call, so the base class already
        /// sees a configured designer.
        /// </summary>
        public override void OnApplyTemplate()
        {
            _container = this.GetTemplateChild("Container") as Border;

            ConfigureDesigner();
            base.OnApplyTemplate();
        }
        /// <summary>
        /// The open request is captured in a closure and replayed once the control is in the visual
        /// tree and the surface is initialized. A null param does nothing.
        /// </summary>
        public override void ProcessOpen(object param)
        {
            if (param != null)
            {
                _processOpen = () =>
                {
                    // The designer can be disposed between scheduling and running. In that case
                    // the request is dropped and _processOpen is left as is.
                    if (IsDesignerDisposed)
                    {
                        return;
                    }

                    var transitionReference = param as SceneTransitionReference;
                    if (transitionReference != null)
                    {
                        this.ProcessOpen(transitionReference);
                    }
                    else
                    {
                        // param is either a SceneTransitionReference or a scene id string. An id
                        // that matches no scene falls back to the default scene.
                        var scene = this.View.Scenes.FirstOrDefault(s => s.Id == (string)param) ?? View.DefaultScene;
                        this.ProcessOpen(scene);
                    }
                    // Clearing the action stops the Loaded and Initialized handlers from replaying
                    // it.
                    _processOpen = null;
                };
                
                //we may not have completed the full load yet.
                if(!UIElementExtensions.IsInVisualTree(this, true))
                {
                    this.Loaded += this.ProcessOpenAfterLoaded;
                }
                else if (!Surface.IsInitialized)
                {
                    Surface.Initialized += this.ProcessOpenAfterInitialized;
                }
                else
                {
                    _processOpen();
                }
            }
        }
        public override void Run(bool fromStart)
        {
           if (IsDesignerDisposed)
            {
                return;
            }
            
            if (fromStart)
            {
                _designerControl.DesignServices.PreviewServices.PreviewFromStart();
            }
            else
            {
                _designerControl.DesignServices.PreviewServices.PreviewFromCurrentState();
            }
        }
        
        /// <summary>
        /// This method will capture an image of the currently selected keyframe
        /// in the current scene and export it to the default folder with the 
        /// file name of the current scene and keyframe name. Scene name is 
        /// prepended to the filename if the filename is unique.
        /// </summary>
        /// <param name="defaultFolder">the default folder to save the 
        /// snapshot to. The folder should exist</param>
        /// <param name="forceUseOfDefaultFolder">whether to use any srcset/images subfolder if coming from a Text document</param>
        /// <param name="callback">The callback to be invoked when the operation has completed. The 
        /// string passed in to the callback is the file path of the saved file.
        /// The byte[] is the encoded image data.</param>
        public override void TakeSnapshot(string defaultFolder, bool forceUseOfDefaultFolder, Action<string, byte[]> callback, bool includeAnnotations = true)
        {
            // Every path invokes the callback exactly once, with (null, null) when the designer is
            // disposed, no document is active or the export fails.
            if (IsDesignerDisposed)
            {
                callback(null, null);
                return;
            }
            
            var environment = _designerControl.DesignServices.EnvironmentServices;
            var sceneEditorServices = _designerControl.DesignServices.SceneEditorServices;
            var exportServices = _designerControl.DesignServices.ExportServices;
            
            var document = environment.ActiveDocument;

            if (document != null)
            {
                // forceUseOfDefaultFolder skips GetSnapshotDropFolder, so defaultFolder is used as
                // given.
                string folder = forceUseOfDefaultFolder
                                    ? defaultFolder
                                    : GetSnapshotDropFolder(defaultFolder,environment,document);

                exportServices.ExportAsImage(environment.ActiveProject, folder, document.File.Content, sceneEditorServices.CurrentScene.Id, sceneEditorServices.CurrentKeyFrame.Id, includeAnnotations,
                    x=> { if (x.Succeeded) callback(x.Data.Item2, x.Data.Item1); else callback(null, null); });
            }
            else
            {
                callback(null,null);
            }
        }


        /// <summary>
        /// Returns null when the designer is disposed, and nothing is dropped.
        /// </summary>
        public override DocRef AddImage(double locationX, double locationY, string imagePath, bool multiples)
        {
            if (IsDesignerDisposed)
            {
                return null;
            }
            var p = new Point { X = locationX, Y = locationY };
            return DesignerControl.DropImage(p, new FileInfo(imagePath), true);
        }


        public override void AddImageBackground(string imagePath)
        {
            if (IsDesignerDisposed)
            {
                return;
            }
            DesignerControl.AddImageBackground(imagePath);
        }
        protected override void OnDocumentChanged(OpenItem oldDocument, OpenItem newDocument)
        {
            this.ConfigureView();
        }
        /// <summary>
        /// The base class is disposed first. Nulling the field afterwards makes IsDesignerDisposed
        /// true from then on.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (_designerControl != null)
            {
                _designerControl.Dispose();
                _designerControl = null;
            }
        }
        private void ProcessOpen(Scene scene)
        {
            _designerControl.DesignServices.SceneEditorServices.EditScene(scene, null);
        }
        private void ProcessOpen(SceneTransitionReference transitionReference)
        {
            // If no scene has the source id, scene is null and is still passed to GetTransition. A
            // transition that is not found is reported in a popup.
            var scene = this.View.Scenes.FirstOrDefault(s => s.Id == transitionReference.Source);
            var transition = _designerControl.DesignServices.SceneEditorServices.GetTransition(scene, transitionReference.Trigger, transitionReference.EventName, transitionReference.Condition);

            if (transition != null)
            {
                _designerControl.DesignServices.SceneEditorServices.EditTransition(transition, null);
            }
            else
            {
                _designerControl.DesignServices.NotificationServices.InformPopup(SR.TransitionNotFound);
            }
        }

        /// <summary>
        /// This handler unsubscribes itself, so it runs at most once per request.
        /// </summary>
        private void ProcessOpenAfterLoaded(object sender, RoutedEventArgs e)
        {
            if (_processOpen != null)
            {
                // If the surface is not yet initialized, opening waits a second time, for
                // Surface.Initialized.
                if (Surface.IsInitialized)
                {
                    _processOpen();
                }
                else
                {
                    // We want the default scene properties to be hydrated before we try to edit the scene
                    Surface.Initialized += this.ProcessOpenAfterInitialized;
                }
            }
            this.Loaded -= ProcessOpenAfterLoaded;
        }

        /// <summary>
        /// This also unsubscribes itself, so a later re-initialization does not reopen the scene.
        /// </summary>
        private void ProcessOpenAfterInitialized(object sender, EventArgs e)
        {
            if (_processOpen != null)
            {
                _processOpen();
            }
            this.Surface.Initialized -= this.ProcessOpenAfterInitialized;
        }
        private void ConfigureDesigner()
        {
            if (_container != null)
            {
                _designerControl = new ViewDesignerControl() { RenderOwner = _renderOwner };
                _designerControl.Closed += this.OnDesignerControlClosed;
                _designerControl.Surface.UseToolboxDefaultMetadata = true;
                _designerControl.Surface.Initialized += this.OnInitialized;
                _container.Child = _designerControl;
                ConfigureView();
            }
        }

        private void OnDesignerControlClosed(object sender, EventArgs e)
        {
            NotifyClosed();
        }

        /// <summary>
        /// This is a no-op until the template has created the control. With no View document, an
        /// empty page is shown in its place, and change tracking is bound to the current Document.
        /// </summary>
        private void ConfigureView()
        {
            if (_designerControl != null)
            {
                _designerControl.View =
                    View ?? ViewDocumentServices.CreateEmptyPage(null, new OptionalDimensions(), new OptionalDimensions());
                _designerControl.DesignServices.UndoRedoServices.ConfigureChangeTracker(this.Document);
                this.ConfigureDesignerServices(_designerControl.DesignServices);
            }
        }

        /// <summary>
        /// This relays the designer control's Closed event as this panel's Closed event.
        /// </summary>
        private void NotifyClosed()
        {
            if (Closed != null)
            {
                Closed(this, EventArgs.Empty);
            }
        }
    }
}
