/*
 * Finds operations and event commands that would leave scenes pointing at things that no longer
 * exist, and either strips them or reports them. The list-based RemoveInvalidTransitions drops Add
 * operations that attach event commands to objects missing from the view document. For each added
 * view element it also removes switch-to commands aimed at scenes the graph lacks, and it recurses
 * into shared-control customizations with a widened scope. GetInvalidTemplateOperations walks
 * scenes depth-first from the default scene along ParentScene links and records every template an
 * Add brings in as a TemplateEntry. Each later operation is tested against those entries, and the
 * claimed operations are returned grouped by the scene of their key frame.
 */
using Infragistics.Prototypes.Model.Views.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions {
    internal static class SceneEditorRemoveInvalidTransitions {
        #region methods

        public static void RemoveInvalidTransitions(SceneEditor editor, IBindScope baseScope, IList<Operation> operations, String operationsScope = null) {
            // Walking from the end keeps RemoveAt from shifting entries that are still to be
            // visited.
            for (var i = operations.Count - 1; i >= 0; i--) {
                Operation operation = operations[i];
                // A null scope is passed on as String.Empty, so the path is built from the
                // operation's own target.
                if (!SceneEditorRemoveInvalidTransitions.IsValidOperation(editor, baseScope, operationsScope ?? String.Empty, operation)) {
                    operations.RemoveAt(i);
                }

                // The added item is scanned whether or not the operation was just removed above.
                if (operation.OperationType == OperationType.Add) {
                    Infragistics.Prototypes.Model.Views.Operations.Add add = operation as Infragistics.Prototypes.Model.Views.Operations.Add;
                    ViewElement item = add.Item as ViewElement;
                    if (item != null) {

                        var objects = Infragistics.Models.Data.Visitors.DataVisitor.GetObjects(item);
                        foreach (DataObject newObject in objects) {


                            SharedControl sco = newObject as SharedControl;

                            if (null != sco) {

                                //Ideally we would call this as a last-step in the Add transform per Scene
                                //at that point, the scope would include the actual scene that the Add is applied to.
                                String sceneScope = ObjectReference.Combine(add.Target, ObjectReference.Build(sco));

                                // Recursing on sco.Customizations removes invalid entries from
                                // that collection in place.
                                SceneEditorRemoveInvalidTransitions.RemoveInvalidTransitions(
                                    editor,
                                    baseScope,
                                    sco.Customizations,
                                    sceneScope);

                            }


                            foreach (var newObjectCommandsForEvent in newObject.GetEventCommands()) {
                                foreach (Command command in newObjectCommandsForEvent.Value) {
                                    // A command fails only when it, or the command wrapped by a
                                    // ConditionalCommand, is a switch-to whose scene id the
                                    // editor's scenes graph lacks. It is removed by its event key
                                    // and its condition.
                                    if (!SceneEditorRemoveInvalidTransitions.IsValidCommand(editor, command)) {
                                        newObject.RemoveCommand(newObjectCommandsForEvent.Key, command.GetCondition());
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drops the commands of the element and its descendants that switch to missing scenes.
        /// </summary>
        public static void RemoveInvalidTransitions(SceneEditor editor, DataObject element) {
            // The ToList snapshots let RemoveCommand change an object's command lists while they
            // are being enumerated.
            foreach (DataObject newObject in DataVisitor.GetObjects(element)) {
                foreach (var newObjectCommandsForEvent in newObject.GetEventCommands().ToList()) {
                    foreach (Command command in newObjectCommandsForEvent.Value.ToList()) {
                        if (!SceneEditorRemoveInvalidTransitions.IsValidCommand(editor, command)) {
                            newObject.RemoveCommand(newObjectCommandsForEvent.Key, command.GetCondition());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Templates and their invalid operations are collected eagerly at call time. Grouping, and
        /// marking when markOperations is true, happen only as the returned sequence is enumerated.
        /// </summary>
        public static IEnumerable<Tuple<Scene, ViewElement, List<Operation>>> GetInvalidTemplateOperations(this View view, Boolean markOperations = false) {
            List<TemplateEntry> templates = new List<TemplateEntry>();
            // The visited set stops a scene that is reachable twice through ParentScene links from
            // being processed again.
            SceneEditorRemoveInvalidTransitions.LoadInvalidOperations(view.DefaultScene, templates, new HashSet<Scene>());
            return SceneEditorRemoveInvalidTransitions.GetInvalidOperations(templates, markOperations);
        }

        /// <summary>
        /// Unwraps a single level of ConditionalCommand. Any command that is not a switch-to is
        /// always valid.
        /// </summary>
        private static Boolean IsValidCommand(SceneEditor editor, Command command) {
            ConditionalCommand container = command as ConditionalCommand;
            if (container != null) {
                command = container.Command;
            }
            CommandSwitchTo switchCommand = command as CommandSwitchTo;

            return switchCommand == null || editor.ScenesGraph.HasScene(switchCommand.SceneId);
        }

        /// <summary>
        /// Only an Add that puts a Command into an event-command property can fail. The path is
        /// built from the scope, then the Add target, then the command id, and is resolved against
        /// baseScope. The operation fails only if the path resolves and its view object is absent
        /// from the editor's document. An unresolved path counts as valid.
        /// </summary>
        private static Boolean IsValidOperation(SceneEditor editor, IBindScope baseScope, String operationScope, Operation operation) {
            if (operation.OperationType == OperationType.Add) {
                Infragistics.Prototypes.Model.Views.Operations.Add add = operation as Infragistics.Prototypes.Model.Views.Operations.Add;
                if (add.Property != null && add.Property.IsEventCommand) {
                    Command cmd = add.Item as Command;
                    if (cmd != null) {
                        String spath = ObjectReference.Combine(ObjectReference.Combine(operationScope, add.Target), cmd.Id);

                        DataObject target = baseScope.Resolve(spath, true, false);
                        if (target != null) {
                            DataObject vtarget = baseScope.ToViewObject(target);
                            if (!editor.ViewDocument.Contains(vtarget)) {
                                return false;
                            }
                        }

                    }
                }
            }

            return true;
        }

        private static IEnumerable<Tuple<Scene, ViewElement, List<Operation>>> GetInvalidOperations(IEnumerable<TemplateEntry> templates, Boolean markOperations) {
            foreach (var entry in templates) {
                if (entry.HasInvalidOperations) {
                    if (markOperations) {
                        // Marking covers every invalid operation, including those with no key
                        // frame, even though the filter below leaves them out of the results.
                        entry.InvalidOperations.ForEach(o => o.IsTemplateInvalidOperation = true);
                    }
                    // Each template yields one tuple per scene: the scene, the template's owner
                    // and that scene's invalid operations.
                    var sceneOperations = entry.InvalidOperations
                        .Where(o => o.KeyFrame != null)
                        .GroupBy(o => o.KeyFrame.Scene);
                    foreach (var group in sceneOperations) {
                        yield return Tuple.Create<Scene, ViewElement, List<Operation>>(
                            group.Key,
                            entry.Template.TemplateOwner,
                            group.ToList()
                        );
                    }
                }
            }
        }

        /// <summary>
        /// Scenes are handled before their children, so templates found in a parent scene are
        /// already registered when the child scenes' operations are tested.
        /// </summary>
        private static void LoadInvalidOperations(Scene scene, List<TemplateEntry> templates, HashSet<Scene> visitedScenes) {
            if (visitedScenes.Add(scene)) {
                LoadInvalidOperations(scene.Operations, templates);
                foreach (var next in GetValidNextStates(scene)) {
                    LoadInvalidOperations(next, templates, visitedScenes);
                }
            }
        }

        private static void LoadInvalidOperations(IEnumerable<Operation> operations, List<TemplateEntry> templates) {
            foreach (var operation in operations) {
                LoadInvalidOperations(operation, templates);
            }
        }

        /// <summary>
        /// The first entry that claims the operation wins. Returning there means a claimed Add is
        /// never searched for nested templates and no operation is recorded by two entries.
        /// </summary>
        private static void LoadInvalidOperations(Operation operation, List<TemplateEntry> templates) {
            for (int i = 0; i < templates.Count; i++) {
                if (templates[i].AddToInvalidOperations(operation)) {
                    return;
                }
            }
            if (operation.OperationType == OperationType.Add) {
                Add add = (Add)operation;
                if (add.Item is DataObject) {
                    DataObject item = (DataObject)add.Item;
                    DataVisitor.Visit(
                        item,
                        (parent, prop, obj) => {
                            // Calculated properties are skipped, so their values contribute no
                            // templates or customizations.
                            if (prop != null && prop.IsCalculated) {
                                return VisitorAction.Skip;
                            }
                            if (obj is Template) {
                                Template template = (Template)obj;
                                // The new entry gathers its ids from the template itself. Only
                                // operations processed after this point can be claimed by it.
                                templates.Add(new TemplateEntry(template));
                                return VisitorAction.Skip;
                            }
                            // Customization operations of shared controls go through the same
                            // per-operation check, so they can be claimed by earlier entries or
                            // supply templates of their own.
                            if (prop == SharedControl.CustomizationsProperty) {
                                SceneEditorRemoveInvalidTransitions.LoadInvalidOperations((DataCollection<Operation>)obj, templates);
                                return VisitorAction.Skip;
                            }
                            return VisitorAction.Continue;
                        }
                    );
                }
            }
        }

        /// <summary>
        /// Every scene of the owning view is scanned, and those whose ParentScene equals this
        /// scene's Id are yielded.
        /// </summary>
        private static IEnumerable<Scene> GetValidNextStates(Scene fromScene) {
            foreach (var scene in fromScene.OwnerView.Scenes) {
                if (scene.ParentScene == fromScene.Id) {
                    yield return scene;
                }
            }
        }
        #endregion methods

        #region TemplateEntry
        /// <summary>
        /// Holds the ids of all view elements inside one template, plus a growing set of
        /// invalidated ids. Invalidity cascades: once an Add is claimed, the ids of the elements it
        /// adds become invalid, so later operations that depend on them are claimed too.
        /// </summary>
        private class TemplateEntry {
            private readonly Template _template;
            private readonly HashSet<String> _templateIds;
            /// <summary>
            /// Both collections are created lazily. Null means nothing has been recorded yet.
            /// </summary>
            private HashSet<String> _invalidIds;
            private List<Operation> _invalidOperations;

            public TemplateEntry(Template template) {
                _template = template;
                _templateIds = new HashSet<String>();
                TemplateEntry.AddIds(template, _templateIds);
            }

            public Template Template {
                get {
                    return _template;
                }
            }

            public IEnumerable<Operation> InvalidOperations {
                get {
                    return _invalidOperations ?? Enumerable.Empty<Operation>();
                }
            }

            public bool HasInvalidOperations {
                get {
                    return _invalidOperations != null && _invalidOperations.Count > 0;
                }
            }

            /// <summary>
            /// For example, take a template whose element ids are {A, B}. A non-customization
            /// operation targeting A is claimed. If that operation is an Add whose item has id C,
            /// then C is recorded as invalid, and a later operation whose dependency path contains
            /// the segment C is claimed as well.
            /// </summary>
            public bool AddToInvalidOperations(Operation operation) {
                if (IsInvalidOperation(operation)) {
                    if (_invalidOperations == null) {
                        _invalidOperations = new List<Operation>();
                    }
                    _invalidOperations.Add(operation);
                    if (operation.OperationType == OperationType.Add) {
                        Add add = (Add)operation;
                        DataObject item = add.Item as DataObject;
                        if (item != null) {
                            if (_invalidIds == null) {
                                _invalidIds = new HashSet<String>();
                            }
                            AddIds(item, _invalidIds);
                        }
                    }
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Only ViewElement ids are collected. Other data objects under the parent are ignored.
            /// </summary>
            private static void AddIds(DataObject parent, HashSet<string> ids) {
                var allIds = DataVisitor.GetObjects(parent).OfType<ViewElement>().Select(v => v.Id);
                foreach (String id in allIds) {
                    ids.Add(id);
                }
            }

            /// <summary>
            /// Dependency ids count only once at least one invalid id is recorded. Dependency
            /// paths are split into segments, so an invalid id at any depth of a path matches.
            /// </summary>
            private bool IsInvalidOperation(Operation operation) {
                // Target membership is checked only against the template ids, and dependencies
                // only against the invalid ids. A dependency on a template element alone therefore
                // never invalidates an operation.
                return (
                    (
                        (_invalidIds != null &&
                        operation.DependsOnIds
                            .SelectMany(ObjectReference.SplitPath)
                            .Any(_invalidIds.Contains))
                        ||

                        //customizations are allowed to target elements that were not defined in the template
                        //in all other cases we will use the fact that the target element is defined in the template
                        //as the indicator that the operation should be invalidated when any of its 'depends on' objects are invalid.
                        (
                            !SharedControl.IsCustomization(operation) &&
                            _templateIds.Contains(operation.Target)
                        )
                        )
                );
            }
        } 
        #endregion TemplateEntry
    }

}
