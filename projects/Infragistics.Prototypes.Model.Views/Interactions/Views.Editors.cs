using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Extensions.Collections;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Templates;
using Infragistics.UX.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    /// <summary>
    /// A class that holds methods used to copy just part of scene.
    /// </summary>
    public class CopyPasteEditor
    {
        private readonly SceneEditor _editor;
        private readonly string _basePath;
        private readonly System.Func<string, int, string> _elementIdGenerator;
        private static readonly ILog _Log = Log.GetLogger(typeof(CopyPasteEditor));
        private static readonly PasteOptions _PasteDefaultsForExistingElements = new PasteOptions(CopyInteractions.All);
        private static readonly PasteOptions _PasteDefaultsForNewElements = new PasteOptions(CopyInteractions.None);
        private static readonly CopyOptions _CopyDefaults = new CopyOptions(
            CopyInteractions.All, CopyOptions.Translate.Absolute, true, null);

        #region Construction

        /// <summary>
        /// Creates a new instance of <see cref="CopyPasteEditor" />.
        /// </summary>
        /// <param name="editor">
        /// The scene editor instance.
        /// </param>
        /// <param name="basePath">
        /// An optional physical file path that should be used as the RootPath of pasted non-relative file references.
        /// </param>
        /// <param name="elementIdGenerator">
        /// An optional generator function that should be used by those instances
        /// performing requesting <see cref="CopyPasteEditor.Paste"/> operations. This callback is invoked
        /// when the editor encounters a view element whose id would otherwise conflict with an element already
        /// present in the scene that is being pasted into.
        /// </param>
        public CopyPasteEditor(SceneEditor editor, string basePath = null, System.Func<string, int, string> elementIdGenerator = null)
        {
            Infragistics.Models.Data.DataContract.NotNull(editor, "editor");

            _editor = editor;
            _basePath = basePath;
            _elementIdGenerator = elementIdGenerator;
        }
        private IVisualContext ViewContext
        {
            get { return _editor.ViewContext; }
        }

        #endregion Construction

        #region Operations

        #region Cut operations

        /// <summary>
        /// Cuts the given element and returns the cut element.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="control">
        /// The element to cut.
        /// </param>
        /// <returns>
        /// Returns the cut element.
        /// </returns>
        public T CutOne<T>(T control)
            where T : Model.Views.Control
        {
            Infragistics.Models.Data.DataContract.NotNull(control, "control");

            // Single throws unless Cut yields exactly one element, and extending the selection can
            // change that count.
            return this.Cut(new Control[] { control }).Cast<T>().Single();
        }

        /// <summary>
        /// Cuts the given elements and returns the cut elements.
        /// </summary>
        /// <param name="controls">
        /// The elements to cut.
        /// </param>
        /// <returns>
        /// A sequence of the cut elements.
        /// </returns>
        public IEnumerable<Model.Views.Control> Cut(IEnumerable<Model.Views.Control> controls)
        {
            Infragistics.Models.Data.DataContract.NotNull(controls, "controls");

            // The extended list is used both for copying and for removal, so components pulled in
            // by the extension are removed as well.
            controls = GetElementsToCopy(controls, extendSelection: true);

            // Copying happens before removal, while the sources are still attached to their
            // containers.
            var result = Copy(controls, null);

            foreach (Model.Views.Control control in controls)
            {
                var container = control.ParentContainer;
                if (container != null)
                    container.Remove(control);
            }

            // The cut mark goes on the copies, not on the removed originals, since Paste checks
            // the controls it is given.
            foreach (Control c in result)
                MarkAsCut(c);

            return result;
        }

        #endregion Cut operations

        #region Copy operations

        /// <summary>
        /// Copies the given element and returns the copied element. The element is added to a new view, so
        /// in order to paste it into another context it must be included in another view.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="control">
        /// The element to copy.
        /// </param>
        /// <param name="options">
        /// Options which specify how to perform the copy.
        /// </param>
        /// <returns>
        /// The copied element instance.
        /// </returns>
        public T CopyOne<T>(T control, CopyOptions options = null)
            where T : Model.Views.Control
        {
            Infragistics.Models.Data.DataContract.NotNull(control, "control");

            // Single throws unless exactly one element comes back, which an extended selection can
            // change.
            return this.Copy(new[] { control }, options).Cast<T>().Single();
        }

        /// <summary>
        /// Copies the given elements and returns the copied elements. The elements are added to a new view, so
        /// in order to paste them into another context they must be included in another view. Customizations 
        /// are automatically added to properly display the copies.
        /// </summary>
        /// <param name="controls">
        /// The elements to copy.
        /// </param>
        /// <param name="options">
        /// Options which specify how to perform the copy.
        /// </param>
        /// <returns>
        /// A sequence of the copied control instances.
        /// </returns>
        public IEnumerable<Control> Copy(IEnumerable<Control> controls, CopyOptions options = null)
        {
            Infragistics.Models.Data.DataContract.NotNull(controls, "controls");

            options = options ?? _CopyDefaults;
            controls = GetElementsToCopy(controls, options.ExtendSelection);

            //compute the bounding box of all selected elements
            //in case we want to project them on an absolute panel
            Rect boundingRect = Rect.Empty;
            // Bounds are needed only for Zero. In the other modes boundingRect stays empty and
            // unused.
            if (options.TranslateOnCopy == CopyOptions.Translate.Zero)
            {
                boundingRect = (Rect)ViewContextHelper.GetBounds(_editor.ViewContext, controls);
            }

            List<Control> copiedControls = new List<Control>();
            CopyCloneWriter copyWriter = new CopyCloneWriter(_editor, options, options.CloneContext ?? new CloneContext(true));
            foreach (Control element in controls)
            {
                Control copiedElement = (Control)element.Clone(copyWriter);

                if (options.TranslateOnCopy == CopyOptions.Translate.Zero)
                {
                    Point position = _editor.ViewContext.GetPosition(element, null);
                    Position locationInCanvas = position.ToPosition();

                    // Zero moves the group's bounding box to the origin. With bounds at (120, 80),
                    // elements at (120, 80) and (200, 150) become (0, 0) and (80, 70). The int
                    // casts drop fractional parts of the bounds.
                    Position locationInAbsolutePanel = new Position(
                        locationInCanvas.X - (int)boundingRect.X,
                        locationInCanvas.Y - (int)boundingRect.Y);
                    ViewContextHelper.SetPosition(_editor.ViewContext, copiedElement, locationInAbsolutePanel);
                }
                else if (options.TranslateOnCopy == CopyOptions.Translate.None)
                {
                    // None writes the element's current position, as resolved by the view context,
                    // onto the copy. Absolute leaves the copied position values untouched.
                    Position location = _editor.ViewContext.GetPosition(element, null).ToPosition();
                    ViewContextHelper.SetPosition(_editor.ViewContext, copiedElement, location);
                }

                copiedControls.Add(copiedElement);
            }

            if (options.IdGenerator != null)
            {
                MappingCloneWriter mappingCloneWriter = new MappingCloneWriter(options.IdGenerator);
                return copiedControls.Select((c) => c.Clone(mappingCloneWriter)).ToList();
            }

            return copiedControls;
        }

        #endregion Copy operations

        #region Paste operations

        /// <summary>
        /// Pastes the given element into the specified container and returns the pasted element instances.
        /// </summary>
        /// <remarks>
        /// The passed element should no longer be used after a call to this method since it's underlying data
        /// may have been modified through the paste operation.
        /// </remarks>
        /// <param name="control">
        /// The element to paste.
        /// </param>
        /// <param name="container">
        /// The container into which the element is to be pasted.
        /// </param>
        /// <param name="options">
        /// The options specifying the conditions for the paste operation.
        /// </param>
        /// <returns>
        /// The pasted element instance, which may be an updated instance of the passed in element.
        /// </returns>
        public T PasteOne<T>(
            T control,
            IContainer container,
            CopyOptions options = null)
            where T : Model.Views.Control
        {
            Infragistics.Models.Data.DataContract.NotNull(control, "control");
            Infragistics.Models.Data.DataContract.NotNull(container, "container");

            return this.Paste(new[] { control }, container).Cast<T>().Single();
        }

        /// <summary>
        /// Pastes the given elements into the specified container and returns the pasted element instances.
        /// </summary>
        /// <remarks>
        /// The passed elements should no longer be used after a call to this method since their underlying data
        /// may have been modified through the paste operation.
        /// </remarks>
        /// <param name="controls">
        /// The elements to paste.
        /// </param>
        /// <param name="container">
        /// The container into which the elements are to be pasted.
        /// </param>
        /// <param name="forCopiedElements">
        /// Options which specify conditions for the paste operation for the copied elements.
        /// </param>
        /// <param name="forCutElements">
        /// Options which specify conditions for the paste operation for the cut elements.
        /// If not specified the values from 'forCopiedElements' will be used for cut elements as well.
        /// </param>
        /// <returns>
        /// The pasted element instance, which may be an updated instance of the passed in element.
        /// </returns>
        public IEnumerable<Control> Paste(
            IEnumerable<Control> controls,
            IContainer container,
            PasteOptions forCopiedElements = null,
            PasteOptions forCutElements = null)
        {
            Infragistics.Models.Data.DataContract.NotNull(controls, "controls");
            Infragistics.Models.Data.DataContract.NotNull(container, "container");

            Dictionary<Control, RemovedControlEntry> removedControls;
            MappingCloneWriter cloneWriter;
            // Only the preparation is guarded. An exception here is logged and an empty sequence
            // is returned with nothing inserted, while exceptions in the insert loop below
            // propagate.
            try
            {
                // With no options given, copied elements keep no interactions and elements marked
                // as cut keep all of them. The cut defaults are not taken from forCopiedElements.
                forCopiedElements = forCopiedElements ?? _PasteDefaultsForNewElements;
                forCutElements = forCutElements ?? _PasteDefaultsForExistingElements;

                cloneWriter = new MappingCloneWriter(GetElementIdGenerator(controls, container));

                if (!IsTemplate(container))
                {
                    removedControls = GetRemovedControls(controls, container, forCutElements, cloneWriter);
                }
                else
                {
                    // Prevent changes in ControlTemplates.
                    removedControls = null;
                    // Clone before changing Interactions. The options may be the shared static
                    // defaults, and setting the property on them would strip interactions from
                    // every later paste.
                    forCopiedElements = forCopiedElements.Clone();
                    forCopiedElements.Interactions = CopyInteractions.None;

                    forCutElements = forCutElements.Clone();
                    forCutElements.Interactions = CopyInteractions.None;
                }
            }
            catch (System.Exception ex)
            {
                // the further code contains some very-error-prone logation which can fail for some reason
                // we should not allow failures on duplicate/copy/paste when something unsupported was copied so we simply cancel the operation
                // but log the error

                _Log.Error(ex, "Paste failed.");

                // return an empty results
                return new Model.Views.Control[] {};
            }
            
            //copy and/or possibly restore control
            List<Control> clones = new List<Control>();
            foreach (Control control in controls)
            {
                // Ignore pasted controls if they have been added to a removed operation and undo the removal instead.
                RemovedControlEntry entry;
                // A control removed in this keyframe is restored rather than cloned. The removed
                // instance is reinserted and the recorded differences against the previous
                // keyframe are replayed on it.
                if (removedControls != null && removedControls.TryGetValue(control, out entry))
                {
                    Control clone = (Control)entry.OperationResult.OldItem;
                    Insert(container, clone);

                    OperationContext context = _editor.CurrentOperationContext;
                    // Replayed operations are tracked. The finally turns tracking off even if one
                    // of them throws, so later edits are not tracked by accident.
                    context.TrackOperation = true;
                    try
                    {
                        // Undo the remove operation.
                        foreach (Operation operation in entry.Differences)
                            operation.Perform(_editor.CurrentOperationContext);
                    }
                    finally
                    {
                        context.TrackOperation = false;
                    }

                    clones.Add(clone);
                    continue;
                }

                // The cut flag is read from the control being pasted, which Cut sets on its
                // copies. It chooses which options govern the clone's interactions.
                PasteOptions options = IsMarkedAsCut(control) ? forCutElements : forCopiedElements;
                Control cloneForPaste = CloneForPaste(control, cloneWriter, options);

                Insert(container, cloneForPaste);
                clones.Add(cloneForPaste);
            }

            foreach (Control clone in clones)
            {
                // TranslateToContainer depends on the clone being added to the target container, so it's called after the clones are inserted.
                ViewContextHelper.TranslateToContainer(ViewContext, clone, _editor.SceneView.Content, GetTargetContainer(container, clone));
            }

            return clones;
        }

        /// <summary>
        /// Duplicates the specified element, and returns the duplicated element instance.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="element">
        /// The element to duplicate.
        /// </param>
        /// <param name="container"></param>
        /// <returns>
        /// The duplicated element instance.
        /// </returns>
        public T DuplicateOne<T>(T element, IContainer container = null)
            where T : Model.Views.Control
        {
            return this.Duplicate(new[] { element }, container).Cast<T>().Single();
        }

        /// <summary>
        /// Duplicates the specified elements, and returns the duplicated element instances.
        /// </summary>
        /// <param name="elements">
        /// The elements to duplicate.
        /// </param>
        /// <param name="container"></param>
        /// <returns>
        /// A sequence of the duplicated element instances.
        /// </returns>
        public IEnumerable<Control> Duplicate(IEnumerable<Control> elements, IContainer container = null)
        {
            // Falls back to the elements' common parent container, then to the root layer of the
            // scene content.
            container = container ?? ViewElementTreeHelper.GetCommonParentContainer(elements) ?? _editor.SceneView.Content.RootLayer;

            // The copies are not marked as cut, and Paste gets no options, so duplicates are
            // pasted with the copied-element defaults and keep no interactions.
            var copiedElements = this.Copy(elements);
            var duplicatedElements = this.Paste(copiedElements, container);

            return duplicatedElements;
        }

        #endregion Paste operations

        #endregion Operations

        #region Handling paste internals

        private static void Insert(IContainer container, Control control)
        {
            var targetContainer = GetTargetContainer(container, control);
            targetContainer.Children.Add(control);
        }

        private static IContainer GetTargetContainer(IContainer container, Control control)
        {
            DesignMetadata templatePartInfo = control.GetDataType().GetMetadata<DesignMetadata>(true);
            // Non-annotations always go into the given container. Annotations are redirected to
            // the annotations layer only when the container's owner is the root layer or a group.
            bool isAnnotation = templatePartInfo != null && templatePartInfo.IsAnnotation;
            if (isAnnotation)
            {
                // We don't want to paste  annotations in the ControlTemplate visual tree, since we don't want to allow editing them.
                if (container.Owner == container.Control.OwnerView.Content.RootLayer || container.Owner is Group)
                    return container.Control.OwnerView.Content.AnnotationsLayer;
            }
            return container;
        }

        private static List<Control> GetElementsToCopy(IEnumerable<Control> controls, bool extendSelection)
        {
            if (extendSelection)
            {
                // Only the given controls are filtered by copyable metadata. Components of
                // composite controls are added unfiltered, the union drops duplicates, and z-order
                // sorting keeps the original stacking once they are inserted.
                return controls.Where(CanBeCopiedByMetadata)
                    .Union(controls.SelectMany(e => CompositeControlEditor.GetControlComponents(e)))
                    .GetTopLevelElements()
                    .OrderBy((c1, c2) => ViewElementTreeHelper.CompareZOrder(c1, c2))
                    .ToList();
            }
            // Without extension the input is taken as it is, including nulls and non-copyable
            // controls.
            return controls.ToList();
        }

        private static bool CanBeCopiedByMetadata(Control control)
        {
            if (control == null) return false;
            DesignMetadata elementInfo = control.GetDataType().GetMetadata<DesignMetadata>(true);

            return elementInfo != null && elementInfo.IsCopyable;
        }

        private static bool IsAcceptedCommand(SceneEditor editor, Command command, CopyInteractions interactionOptions, bool checkKeyFrame = false)
        {
            // Navigations accepts navigate and open-URL commands. Any other command passes only if
            // it is conditional and its wrapped command qualifies.
            if (interactionOptions == CopyInteractions.Navigations)
            {
                if (command is CommandNavigate || command is CommandOpenUrl)
                    return true;
            }

            ConditionalCommand cc = command as ConditionalCommand;
            // A conditional command is judged by the command it wraps.
            if (cc != null)
                return IsAcceptedCommand(editor, cc.Command, interactionOptions);

            if (interactionOptions == CopyInteractions.All)
            {
                // With checkKeyFrame set, no command is accepted outside the scene's first
                // keyframe.
                if (checkKeyFrame && editor.CurrentKeyFrame != editor.CurrentScene.KeyFrames[0])
                    return false;

                CommandNext next = command as CommandNext;
                // A next command is kept only if its target scene exists and is based on the scene
                // of the keyframe owning the command. When the command has no owner keyframe, the
                // current keyframe's scene is used instead.
                if (next != null)
                {
                    Scene scene = editor.ScenesGraph.GetScene(next.SceneId, false);
                    if (scene == null)
                        return false;

                    KeyFrame keyFrame = editor.GetOwner(command, false);
                    if (keyFrame != null)
                    {
                        if (scene.BasedOnScene != keyFrame.Scene.Id)
                            return false;
                    }
                    else if (scene.BasedOnScene != editor.CurrentKeyFrame.Scene.Id)
                    {
                        return false;
                    }
                }

                CommandSwitchTo switchTo = command as CommandSwitchTo;
                if (switchTo != null)
                {
                    // A switch-to command is kept only while its target scene exists.
                    Scene scene = editor.ScenesGraph.GetScene(switchTo.SceneId, false);
                    if (scene == null)
                        return false;
                }

                return true;
            }

            // Any other interaction setting, including None, rejects every command.
            return false;
        }

        private static void RemoveInvalidInteractions(SceneEditor editor, ViewElement element, CopyInteractions copyInteractions)
        {
            // Commands are removed anywhere inside the element. A shared control's customizations
            // are then filtered by the same rule, since they can add commands too.
            FilterEventHandlers(editor, element, copyInteractions);

            SharedControl sharedOwner = element as SharedControl;
            if (sharedOwner != null)
            {
                // Clear event handlers, that are not valid according to the interaction options.
                sharedOwner.Customizations.RemoveWhere(c => !IsValidOperation(editor, c, copyInteractions));
            }
        }

        private static bool IsValidOperation(SceneEditor editor, Operation operation, CopyInteractions validInteractions, bool checkKeyFrame = false)
        {
            // Only additions of commands to event-command properties can be invalid. Every other
            // operation passes.
            if (operation.OperationType == OperationType.Add)
            {
                Add addOperation = (Add)operation;
                if (addOperation.Property != null && addOperation.Property.IsEventCommand)
                {
                    Command cmd = ((Add)operation).Item as Command;
                    if (cmd != null && !IsAcceptedCommand(editor, cmd, validInteractions, checkKeyFrame))
                    {
                        // Remove invalid addition.
                        return false;
                    }
                }
            }
            return true;
        }

        private static void FilterEventHandlers(SceneEditor editor, DataObject obj, CopyInteractions validInteractions)
        {
            // Remove invalid event handlers from the clone.
            // We call RemoveCommands here, because we want to remove trigger actions from the clone. These may be at the root of the object or deeper within it under properties other than TriggerActions.
            Commands.RemoveCommands(obj, cmd => !IsAcceptedCommand(editor, cmd, validInteractions));
        }

        private static void AdjustDocRef(DocRef docRef, string basePath)
        {
            // Only relative references get the base path. Absolute ones are left alone.
            if (docRef.IsRelative)
            {
                docRef.RootPath = basePath;
            }
        }

        private T CloneForPaste<T>(T pastedElement, MappingCloneWriter cloneWriter, PasteOptions options)
            where T : ViewElement
        {
            // The mapping writer assigns ids from the paste's id generator, so the clone does not
            // reuse the source's ids unless the generator returns them.
            T clone = CloneExtensions.Clone(pastedElement, cloneWriter);

            // Visits every value in the clone. View elements lose disallowed interactions, and
            // when a base path is set, DocRefs among the other values are rebased.
            DataVisitor.VisitAll(clone, (parent, property, value) =>
            {
                ViewElement element = value as ViewElement;
                if (element != null)
                {
                    RemoveInvalidInteractions(_editor, element, options.Interactions);
                }
                else if (_basePath != null)
                {
                    DocRef docRef = value as DocRef;

                    if (docRef != null)
                    {
                        AdjustDocRef(docRef, _basePath);
                    }
                }

                return VisitorAction.Continue;
            });

            return clone;
        }

        #endregion Handling paste internals

        #region Handling cut internals

        private static void MarkAsCut(Control control)
        {
            CopyPasteEditorInternals.SetWasCut(control, true);
        }

        private static bool IsMarkedAsCut(Control control)
        {
            return CopyPasteEditorInternals.GetWasCut(control);
        }

        #endregion Handling cut internals

        #region Handling unique element ids

        private static string RandomElementIdGenerator(string id)
        {
            // The incoming id is ignored, so every element gets a fresh id.
            return ViewElement.NewId();
        }

        private Func<string, string> GetElementIdGenerator(IEnumerable<Control> controls, IContainer target)
        {
            if (_elementIdGenerator != null)
            {
                CustomElementIdGenerator generator = new CustomElementIdGenerator(_editor, _elementIdGenerator, controls, target);
                return generator.GetElementId;
            }
            return RandomElementIdGenerator;
        }

        private bool IsTemplate(IContainer container)
        {
            return Templates.Templates.IsTemplatePart(container.Owner);
        }

        #endregion Handling unique element ids

        #region Handling removed elements

        /// <summary>
        /// Pairs a remove applied in the current keyframe with the pasted control matching its
        /// target. Differences is filled later with the operations that bring the restored control
        /// back to its previous-keyframe state.
        /// </summary>
        private class RemovedControlEntry
        {
            private readonly AppliedRemove _operationResult;
            private readonly string _operationTarget;
            private readonly Control _pastedControl;
            private readonly List<Operation> _differences;

            public RemovedControlEntry(AppliedRemove operationResult, string operationTarget, Control pastedControl)
            {
                _operationResult = operationResult;
                _operationTarget = operationTarget;
                _pastedControl = pastedControl;
                _differences = new List<Operation>();
            }

            public AppliedRemove OperationResult
            {
                get { return _operationResult; }
            }

            public string OperationTarget
            {
                get { return _operationTarget; }
            }

            public Control PastedControl
            {
                get { return _pastedControl; }
            }

            public List<Operation> Differences
            {
                get { return _differences; }
            }
        }

        private Dictionary<Control, RemovedControlEntry> GetRemovedControls(IEnumerable<Control> controls,
            IContainer container, PasteOptions options, MappingCloneWriter cloneWriter)
        {
            Dictionary<Control, RemovedControlEntry> result = new Dictionary<Control, RemovedControlEntry>();

            KeyFrame previousKeyFrame = _editor.ScenesGraph.GetKeyFrameBefore(_editor.CurrentKeyFrame);
            // With no keyframe before the current one there is nothing to compare against, so no
            // control is restored.
            if (previousKeyFrame == null)
                return result;

            string scope = ObjectReference.GetScope(container.Control);
            View previousView = null;

            MappingCloneWriter cloneWriterDummy = new MappingCloneWriter();

            var removedControlEntries = this.GetRemovedControlEntries(controls, scope);

            foreach (RemovedControlEntry entry in removedControlEntries)
            {
                string operationTarget = entry.OperationTarget;
                Control pastedControl = entry.PastedControl;

                // The previous view is fetched once, and only when at least one removed entry
                // exists.
                if (previousView == null)
                {
                    previousView = _editor.GetViewAtKeyFrame(previousKeyFrame);
                }

                Control previousControl = previousView.BindScope.Resolve(operationTarget, true, false) as Control;

                // A missing or differently typed control in the previous keyframe leaves this
                // entry out, so that control is pasted as an ordinary copy.
                if (previousControl == null || previousControl.GetType() != pastedControl.GetType())
                {
                    // Controls are completely different, so don't restore (revert their changes).
                    _Log.Warn("Removed control '{0}' of type '{1}' was not found on previous keyframe '{2}'.",
                        operationTarget, pastedControl.GetType(), previousKeyFrame.Id);
                    continue;
                }

                // Attached to the scene's host and templated before diffing, so the comparison
                // with the previous keyframe's control sees its template content. The host is
                // reset once the differences are stored.
                UpdateRemovedElement(pastedControl);
                ViewHost.Attach(pastedControl, ViewHost.GetViewHost(_editor.SceneView));
                Templates.Templates.ApplyTemplates(pastedControl, false);

                IList<Operation> origDifferences =
                    new PasteDifferenceWriter(this).CalculateDifferences(previousControl, pastedControl);
                entry.Differences.AddRange(AdjustDifferences(origDifferences, cloneWriter, options, scope));
                // Keyed by the pasted instance itself, which Paste looks up for each control it
                // receives.
                result.Add(pastedControl, entry);

                ViewHost.HostExtensionProperty.Reset(pastedControl);
            }

            return result;
        }

        private IEnumerable<RemovedControlEntry> GetRemovedControlEntries(IEnumerable<Control> controls, string scope)
        {
            List<RemovedControlEntry> removedControls = new List<RemovedControlEntry>();

            // ToDictionary throws if two applied remove operations share a target. Paste catches
            // that and returns an empty result.
            var keyFrameOperations = _editor.GetAppliedOperations(_editor.CurrentKeyFrame);
            var removeOperations = keyFrameOperations.OfType<AppliedRemove>()
                .ToDictionary((o) => o.Definition.Target);

            foreach (Control control in controls)
            {
                // Only a pasted control whose id, combined with the target container's scope,
                // matches a remove applied in the current keyframe is a candidate for restoring.
                string target = ObjectReference.Combine(scope, control.Id);
                AppliedRemove operationResult;
                if (removeOperations.TryGetValue(target, out operationResult))
                {
                    removedControls.Add(new RemovedControlEntry(operationResult, target, control));
                }
            }
            return removedControls;
        }

        private IList<Operation> AdjustDifferences(
            IList<Operation> differences,
            MappingCloneWriter cloneWriter,
            PasteOptions options,
            string containerScope)
        {
            List<Operation> result = new List<Operation>(differences.Count);
            foreach (Operation operation in differences)
            {
                // View element event handlers original ids can be arbitrary, so we need to check whether those point to existing commands.
                if (!IsValidOperation(_editor, operation, CopyInteractions.All, true))
                    continue;

                if (operation.OperationType == OperationType.Add)
                {
                    Add add = (Add)operation;
                    ViewElement itemToAdd = add.Item as ViewElement;
                    if (itemToAdd != null)
                    {
                        // Clones the new elements so they are unique instances and won't be affected by further copy/paste/delete operations.
                        add.Item = CloneForPaste(itemToAdd, cloneWriter, options);
                    }
                }

                // Every target id in the operation is prefixed with the container's scope so it
                // resolves inside the target. Null or empty ids are left unchanged.
                OperationMapper.MapId(operation, MapId);
                result.Add(operation);

                string MapId(string targetId)
                {
                    return !string.IsNullOrEmpty(targetId) ? ObjectReference.Combine(containerScope, targetId) : targetId;
                }
            }
            return result;
        }

        private void UpdateRemovedElement(Control removedElement)
        {
            DataVisitor.VisitAll(removedElement, (parent, property, value) =>
            {
                if (_basePath != null)
                {
                    DocRef docRef = value as DocRef;

                    if (docRef != null)
                    {
                        AdjustDocRef(docRef, _basePath);
                    }
                }

                return VisitorAction.Continue;
            });
        }

        /// <summary>
        /// A writer used when pasting a control which was restored into a scene (i.e. a removed control was pasted again).
        /// The writer ignores the instance of a shared control.
        /// </summary>
        private class PasteDifferenceWriter : DifferenceWriter
        {
            readonly CopyPasteEditor _editor;

            public PasteDifferenceWriter(CopyPasteEditor editor)
            {
                _editor = editor;
            }

            protected override ViewElement GetSharedControlTemplate(SharedControl control)
            {
                ViewElement template = base.GetSharedControlTemplate(control);
                if (template != null && control is SharedPart)
                {
                    // For shared parts we always fetch their current templates, so we avoid the instance template control.
                    // The parent container of the instance also has it's own instance.
                    return _editor._editor.ScenesGraph.GetViewElement(template.Id, true);
                }

                return template;
            }

            protected override bool IgnoreProperty(DataProperty property)
            {
                // The list's template property is left out of the computed differences.
                return base.IgnoreProperty(property) || property == Infragistics.Prototypes.Model.Views.Controls.List.TemplateProperty;
            }
        }
        #endregion Handling removed operations

        #region Handling internals of copying

        /// <summary>
        /// Produces ids for one paste when the caller supplied a generator. Its counts are consumed
        /// as ids are requested, so an instance serves a single Paste call.
        /// </summary>
        private class CustomElementIdGenerator
        {
            private readonly SceneEditor _editor;
            private readonly CountedSet<string> _idCount;
            private readonly Func<string, int, string> _elementIdGenerator;
            private readonly IBindScope _targetBindScope;

            public CustomElementIdGenerator(SceneEditor editor, Func<string, int, string> elementIdGenerator,
                IEnumerable<Control> pastedElements, IContainer target)
            {
                _editor = editor;
                _elementIdGenerator = elementIdGenerator;

                IBindScopeRoot bindScopeRoot = target.Owner.GetBindScopeRoot();
                _targetBindScope = bindScopeRoot == null
                    ? null
                    : bindScopeRoot.BindScope;

                // Counts every view element id in the pasted trees, including those under
                // calculated properties and shared-control instances, so ids repeated among the
                // pasted elements are seen before any is handed out.
                _idCount = new CountedSet<string>();
                foreach (Control pastedElement in pastedElements)
                {
                    foreach (var element in DataVisitor.GetObjects(pastedElement, (p) => p.IsCalculated || p == SharedControl.InstanceProperty).OfType<ViewElement>())
                    {
                        _idCount.Add(element.Id);
                    }
                }
            }

            /// <summary>
            /// The original id is kept only when the count returned by Decrease is zero, nothing in
            /// the target bind scope resolves it, and the scene graph has no local element with it.
            /// Otherwise the caller's generator gets the id and that count.
            /// </summary>
            public string GetElementId(string id)
            {
                int numberOfClones = _idCount.Decrease(id);
                if (numberOfClones == 0 &&
                    (_targetBindScope == null || _targetBindScope.Resolve(id) == null) &&
                    _editor.ScenesGraph.GetLocalViewElement(id) == null)
                {
                    return id;
                }
                return _elementIdGenerator(id, numberOfClones);
            }
        }
       
        /// <summary>
        /// Clone writer used for copying. It strips disallowed event handlers from each copied view
        /// element and rebuilds shared-control customizations from the source's current state.
        /// </summary>
        private class CopyCloneWriter : CloneWriter
        {
            private readonly SceneEditor _editor;
            private readonly CopyOptions _options;

            public CopyCloneWriter(SceneEditor editor, CopyOptions options, CloneContext context)
                : base(context)
            {
                _editor = editor;
                _options = options;
            }

            protected override void CopyTo(DataProperty property, DataObject source, DataObject target)
            {
                base.CopyTo(property, source, target);
                ViewElement sourceElement = source as ViewElement;
                if (sourceElement != null)
                {
                    // Runs after the base copy, so the handlers filtered are the ones now present
                    // on the target.
                    FilterEventHandlers(_editor, target, _options.Interactions);
                    CopyCustomElement(sourceElement, target);
                }
            }
            protected override bool IgnoreProperty(DataProperty property)
            {
                // Customizations are not copied verbatim. CopyScreenPartInstance and
                // CopySharedPart recompute them from the source's differences.
                return base.IgnoreProperty(property) || property == SharedControl.CustomizationsProperty;
            }

            private void CopyCustomElement(ViewElement sourceElement, DataObject target)
            {
                ScreenPartInstance owner = sourceElement as ScreenPartInstance;
                if (owner != null)
                {
                    CopyScreenPartInstance(owner, (ScreenPartInstance)target);
                    return;
                }
                SharedPart part = sourceElement as SharedPart;
                if (part != null)
                {
                    CopySharedPart(part, (SharedPart)target);
                    return;
                }
                Image image = target as Image;
                if (image != null)
                {
                    CopyImage((Image)sourceElement, image);
                }
            }

            private void CopyImage(Image source, Image target)
            {
                if (_options.CopyImageSource)
                {
                    // Rewritten to an absolute resource file resolved through the editor's view,
                    // so the copy does not depend on the source's relative path.
                    target.SourceFile = ImageEditor.GetAbsoluteResourceFile(_editor.View, source);
                }
            }

            private void CopyScreenPartInstance(
                ScreenPartInstance source, ScreenPartInstance target)
            {
                // Without a source instance there is nothing to diff. Since customizations are
                // ignored when cloning, the copy then has none.
                if (source.Instance == null)
                    return;

                // Attaching to the source's host lets ApplyTemplate build the copy's instance. The
                // finally detaches it even if reapplying fails.
                ViewHost.Attach(target, ViewHost.GetViewHost(source));
                try
                {
                    // Cleared before templating so the fresh instance reflects only the template.
                    // The differences to the source instance then become the copy's
                    // customizations.
                    target.Customizations.Clear();
                    target.ApplyTemplate();

                    if (target.Instance != null)
                    {
                        var differences = Differences.GetDifferences(target.Instance, source.Instance);
                        target.Customizations.AddRange(PreProcessCustomizations(differences));
                        target.Reapply();
                    }
                }
                finally
                {
                    ViewHost.HostExtensionProperty.Reset(target);
                }
            }

            private void CopySharedPart(SharedPart source, SharedPart target)
            {
                // For a shared part, the customizations are the differences from its template
                // content to its current instance.
                var differences = Differences.GetDifferences(source.TemplateControl.Content, source.Instance);
                target.Customizations.ReplaceWith(PreProcessCustomizations(differences));
            }

            private IEnumerable<Operation> PreProcessCustomizations(IEnumerable<Operation> customizations)
            {
                // Images added by customizations get the same absolute source as copied images.
                // Added elements lose disallowed interactions before the operations themselves are
                // filtered.
                IEnumerable<ViewElement> addedObjects = customizations.OfType<Add>().SelectMany((op) => op.GetAddedObjects().OfType<ViewElement>());
                foreach (ViewElement view in addedObjects)
                {
                    if (_options.CopyImageSource)
                    {
                        Image image = view as Image;
                        if (image != null)
                        {
                            image.SourceFile = ImageEditor.GetAbsoluteResourceFile(_editor.View, image);
                        }
                    }
                    CopyPasteEditor.RemoveInvalidInteractions(_editor, view, _options.Interactions);
                }

                // The Where is deferred, so the operations are filtered when the caller enumerates
                // the result.
                return customizations.Where((op) => CopyPasteEditor.IsValidOperation(_editor, op, _options.Interactions));
            }
        }
        #endregion Handling internals of copying
    }
}
