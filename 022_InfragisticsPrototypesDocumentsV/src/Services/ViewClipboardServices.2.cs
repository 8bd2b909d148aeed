using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design.Services;
using Infragistics.Prototypes.Controls.Views;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Documents.Services;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    /// <summary>
    /// Clipboard services for view elements. A cut remembers the key frame it came from, so cut
    /// objects are reused only when the paste happens on that same frame.
    /// </summary>
    public class ViewClipboardServices : ClipboardServices
    {
        #region Fields (3)

        private readonly ViewDesignerServices _services;
        private readonly HighlightContainerAdornerProvider _highlightContainerAdornerProvider;
        private KeyFrame _lastSourceFrame;

        #endregion

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewClipboardServices" /> class.
        /// </summary>
        public ViewClipboardServices(ViewDesignerServices services, IFormatServices formatServices,
            INativeClipboardServices clipboard, HighlightContainerAdornerProvider highlightContainerAdornerProvider)
            : base(services, formatServices, clipboard)
        {
            _services = services;
            _highlightContainerAdornerProvider = highlightContainerAdornerProvider;
        }

        #endregion
        #region Methods (6)

        // Protected Methods (5)

        protected override void Cut(HashSet<DataObject> items)
        {
            base.Cut(items);
            // This is captured after the base cut runs, so the recorded frame is the one current
            // when the cut finished.
            _lastSourceFrame = _services.SceneEditorServices.CurrentKeyFrame;
        }

        /// <summary>
        /// Reuses the cut views and flows only if the clipboard was initiated in a different document
        /// or the clipboard and the <see cref="ViewDesignerServices.KeyFrame"/> are the same and even if they are different
        /// the key frame last copied was the same one that is being used for pasting
        /// </summary>
        /// <param name="text">The text saved in the clipboard</param>
        protected override bool ReuseCutObjects(string text)
        {
            // Even when the base class would allow reuse, pasting on a key frame other than the
            // cut's source frame forces fresh copies.
            return base.ReuseCutObjects(text) &&
                   _lastSourceFrame == _services.SceneEditorServices.CurrentKeyFrame;
        }

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "This is a method to determine if cloning is needed before insert base class method.")]
        protected override bool CloneBeforeInsert(DataObject obj)
        {
            // Only view elements can need cloning. Any other object is inserted as it is.
            ViewElement element = obj as ViewElement;
            if (element != null)
            {
                // we can´t insert the original object in the tree if already exists because that would detach and move the
                // original object, instead we need to clone the serialized structure and insert the clone (or later would have
                // to use mapping structure). Template Ids has to be fixed in the copies. This method is called before insert and paste.

                ViewElement originalElement = _services.SceneEditorServices.SceneView.BindScope.Resolve(element.Id, true, false);
                // An element whose id still resolves in the scene's bind scope is still in the
                // tree. It must be cloned, because inserting it again would detach it and move it.
                return originalElement != null;
            }

            return false;
        }


        protected override List<DataObject> BeforeSerializing(HashSet<DataObject> selection)
        {
            List<DataObject> objectsToSerialize = new List<DataObject>();

            // Only top-level elements are walked, in order, so a selected child of a selected
            // parent is not serialized twice.
            foreach (ViewElement element in _services.TreeHelper.InOrderTraversal(_services.TreeHelper.GetTopLevelElements(selection)))
            {
                IDesignMetadata elementMetadata = _services.ControlDesignServices.GetMetadata(element);

                // An element with no design metadata is treated as copyable.
                if (elementMetadata == null || elementMetadata.IsCopyable)
                {
                    objectsToSerialize.Add(element);
                }
            }

            // Composite controls are completed with all their parts, so a partial selection still
            // pastes a whole composite.
            _services.CompositeControlsServices.AddAllPartsOfCompositesToSelection(objectsToSerialize);

            return objectsToSerialize;
        }

        protected override void AddPastedElementsOnSurface(IList<DataObject> insertedElements, string actionName)
        {
            ViewDesignerServices services = (ViewDesignerServices)Services;

            // assign proper updated source path in images and update files in the active project
            _services.ImageServices.ProcessImagesForDeserialization(GetImages(insertedElements), _services.EnvironmentServices.ActiveProject);

            // Composite controls are prepared before the transaction opens, so the layout pass
            // below sees them ready for the surface.
            _services.CompositeControlsServices.ProcessControlsForPastingInSurface(insertedElements);

            // The whole placement runs as one transaction under actionName, so a single undo
            // removes every pasted element.
            services.ExecuteInsideTransaction(actionName, () =>
            {
                _services.SelectionServices.UnselectAll();
                List<DataObject> newObjects = new List<DataObject>();
                HashSet<Control> parentContainers = new HashSet<Control>();

                IContainer targetContainer = services.GetRootContainer();

                // Get auto sized property to reset containers bounds at end of paste, this happens when pasting
                // in a design surface with Autosize when the pasted element is bigger than the container 
                Bounds containerBounds = BoundsHelper.GetBounds(targetContainer.Control, false);
                // The container's auto-size flags are read once, before anything is added. Later
                // growth from the pasted elements does not change this decision.
                bool isAutoSizedContainer = containerBounds != null && (containerBounds.AutoHeight || containerBounds.AutoWidth);

                UIElement rootElement = _services.ToVisual(targetContainer.Control);
                // This transform maps model coordinates into the root element. It goes stale
                // whenever layout changes size.
                GeneralTransform matrix = _services.LayerServices.ModelViewToElementTransformation(rootElement);

                for (int i = 0; i < insertedElements.Count; i++)
                {
                    Control control = insertedElements[i] as Control;
                    if (control != null)
                    {
                        // Get the location relative to the RootContainer object
                        Bounds boundsForControl = BoundsHelper.GetBounds(control);
                        Rect realBoundsForControl = new Rect(boundsForControl.Left, boundsForControl.Top, boundsForControl.Width, boundsForControl.Height);

                        IContainer target;
                        // A composite part always goes to the root container. Its parent composite
                        // places it, not the hit test.
                        if (control is ICompositeControlPart)
                        {
                            target = targetContainer;
                        }
                        else
                        {
                            target = services.GetTargetContainerBelow(realBoundsForControl,
                                                                      _services.ControlDesignServices.GetMetadata(control),
                                                                      control);

                        }
                        
                        // A target inside a shared control is rejected, and the element falls back
                        // to the root. This keeps pasted elements out of shared parts.
                        if (target.Control.Ancestors<SharedControl>(false).Any())
                        {
                            target = targetContainer;
                        }

                        Rect relativeBounds = matrix.TransformBounds(realBoundsForControl);
                        // Resize keeps the original auto-size flags while it replaces position and
                        // size. For example, model bounds of 10,10,50,20 under a transform offset
                        // of -5,0 become 5,10,50,20.
                        Bounds boundsToSet = boundsForControl.Resize((int)relativeBounds.Left,
                                                                                             (int)relativeBounds.Top,
                                                                                             (int)relativeBounds.Width,
                                                                                             (int)relativeBounds.Height);
                        BoundsHelper.SetBounds(control, boundsToSet);

                        var addedChild = services.AddChildTo(target, control, true);

                        // Only real nested containers are highlighted. The root and layers are
                        // never added.
                        if (addedChild != null && target != targetContainer && !(target is Layer))
                            parentContainers.Add(target.Control);

                        if (addedChild != null)
                        {
                            newObjects.Add(control);

                            // resetting container bounds AFTER the element bounds has been changed is required
                            // as we have to check if the container needs to be resized during the process, if we do this
                            // before we are unable to adjust the current setup. 
                            if (isAutoSizedContainer)
                            {
                                Bounds bounds = BoundsHelper.GetBounds(target.Control, false);

                                bool needsUpdateRun = bounds != null && (bounds.AutoHeight || bounds.AutoWidth);
                                // An auto-sized target may have grown, so layout is forced and the
                                // transform is recomputed. Otherwise the next element would be
                                // placed with stale offsets.
                                if (needsUpdateRun)
                                {
                                    // fix matrix, as it just changed with the update layout call!
                                    rootElement.UpdateLayout();
                                    matrix = _services.LayerServices.ModelViewToElementTransformation(rootElement);
                                }
                            }
                        }
                    }
                }

                // Select the added objects in the Object Browser
                Services.SelectionServices.SelectOnly(newObjects);

                // The highlight is shown for the containers that received elements, then taken
                // away.
                _highlightContainerAdornerProvider.ActivateDisplayAndDeactivate(parentContainers);
            });
        }

        private static IEnumerable<Infragistics.Prototypes.Model.Views.Controls.Image> GetImages(IEnumerable<DataObject> objectsToSerialize)
        {
            foreach (DataObject dataObject in objectsToSerialize)
            {
                // A top-level image is yielded directly. Otherwise its descendants are searched. A
                // top-level image's own children are never searched.
                if (dataObject is Infragistics.Prototypes.Model.Views.Controls.Image)
                {
                    yield return ((Infragistics.Prototypes.Model.Views.Controls.Image)(dataObject));
                }
                else
                {
                    foreach (var image in dataObject.GetObjects().OfType<Infragistics.Prototypes.Model.Views.Controls.Image>())
                    {
                        yield return image;
                    }
                }
            }
        }

        #endregion Methods
    }
}
