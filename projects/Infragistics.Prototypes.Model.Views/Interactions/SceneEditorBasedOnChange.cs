/*
 * Rebases a scene onto a different scene in a SceneEditor. ChangeParentScene only re-points the
 * scene's parent. ChangeBasedOnScene rewrites the scene's first key frame as a diff against the
 * new parent and remaps ids through a MappingCloneWriter. Rebasing runs four steps in a fixed
 * order: take out the IsNext transitions leading into the scene, rebuild the key frame's
 * operations, re-create those transitions, then reset exclusivity. GenerateNewId and GetPartialId
 * share one id shape, a base part optionally followed by '#' and a suffix, so elements can be
 * matched across scenes by their base part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    internal static class SceneEditorBasedOnChange
    {
        /// <summary>
        /// Only the scene's parent and BasedOn change here; its operations are left as they are,
        /// unlike ChangeBasedOnScene.
        /// </summary>
        public static void ChangeParentScene(SceneEditor editor, Scene scene, Scene newParent)
        {
            // We only support this with when it doesn't cause circular relationships
            DataContract.Requires(!editor.ScenesGraph.IsBaseOf(scene, newParent), "!ScenesGraph.IsBaseOf(scene, newParent)");
            DataContract.Requires(!editor.ScenesGraph.IsAncestorOf(scene, newParent), "!ScenesGraph.IsAncestorOf(scene, newParent)");

            var basedOnScene = editor.ScenesGraph.GetScene(scene.BasedOnScene, true);
            editor.EditScene(basedOnScene);

            // Removing the scene and adding it again puts it at the end of View.Scenes.
            editor.View.Scenes.Remove(scene);
            // A scene with no BasedOn stores its old parent there, so the scene its content was
            // written against is still recorded after ParentScene changes; an existing BasedOn is
            // kept.
            if (String.IsNullOrEmpty(scene.BasedOn))
            {
                scene.BasedOn = scene.ParentScene;
            }
            scene.ParentScene = newParent.Id;
            editor.View.Scenes.Add(scene);

            // Exclusivity is reapplied because the scene now sits under a different parent.
            if (editor.IsExclusive(scene))
            {
                editor.MakeExclusive(scene);
            }
        }

        /// <summary>
        /// overrideInteractionsAtNewParent decides whether a matching transition already at the new
        /// parent is replaced by one switching to this scene or left in place. Passing the scene's
        /// current base returns without changes.
        /// </summary>
        public static void ChangeBasedOnScene(SceneEditor editor, Scene scene, Scene newParent, bool overrideInteractionsAtNewParent)
        {
            // We only support this with when it doesn't cause circular relationships
            DataContract.Requires(!editor.ScenesGraph.IsBaseOf(scene, newParent), "!ScenesGraph.IsBaseOf(scene, newParent)");
            DataContract.Requires(!editor.ScenesGraph.IsAncestorOf(scene, newParent), "!ScenesGraph.IsAncestorOf(scene, newParent)");

            // get the current parent scene
            var oldParent = editor.ScenesGraph.GetScene(scene.BasedOnScene, true);

            // there's nothing to do if the parent stays the same
            if (oldParent == newParent)
            {
                return;
            }

            // Make sure we are in edit mode at the old parent
            editor.EditScene(oldParent);

            // The order matters: the removed transitions feed both the command filtering in
            // UpdateSceneOperations and the re-creation in UpdateToSceneTransitions, and they are
            // re-created only after the scene has been rebased and put back into View.Scenes.
            var removedTransitions = RemoveToSceneTransitions(editor, scene);
            UpdateSceneOperations(editor, oldParent, newParent, scene, removedTransitions);
            UpdateToSceneTransitions(editor, oldParent, newParent, scene, removedTransitions, overrideInteractionsAtNewParent);
            UpdateSceneStateGroup(editor, newParent, scene);
        }

        private static List<SceneTransition> RemoveToSceneTransitions(SceneEditor editor, Scene scene)
        {
            var removedToSceneTransitions = new List<SceneTransition>();
            // ToArray takes a snapshot first, so the loop does not read the graph while
            // RemoveTransition alters it.
            var intoSceneTransitions = editor.ScenesGraph.GetTransitionsTo(scene).Where(t => t.IsNext).ToArray();
            foreach(var transition in intoSceneTransitions)
            {
                editor.RemoveTransition(transition);
                removedToSceneTransitions.Add(transition);
            }
            return removedToSceneTransitions;
        }

        private static void UpdateSceneOperations(SceneEditor editor, Scene oldParent, Scene newParent, Scene scene, List<SceneTransition> removedToSceneTransitions)
        {
            // Take any outstanding modifications to the scene graph
            editor.Flush();

            // Gather the differences between the old parent and the children.
            //  It's important not to use the com infrastructure here, but the underlying data objects instead
            var oldExistingElements = new HashSet<string>();
            var writer = new MappingCloneWriter(GenerateNewId);
            // Assumes the scene has at least one key frame; only the first key frame's operations
            // are rewritten.
            var currentView = editor.GetViewAtKeyFrame(scene.KeyFrames[0]);
            var parentView = editor.GetViewAtScene(newParent);
            // Elements are matched by GetPartialId, so 'btn#1a2b' in the scene and 'btn#9f8e' in
            // the new parent count as one element. When the full ids differ, the scene's id is
            // recorded as existing and mapped to the parent's id, so the rewritten operations
            // point at the parent's element instead of a copy.
            List<Operation> differences = Differences.GetDifferences(parentView.Content, currentView.Content, GetPartialId, (sourceId, targetId) =>
                {
                    if (sourceId != targetId)
                    {
                        oldExistingElements.Add(targetId);
                        writer.SetId(targetId, sourceId);
                    }
                }).ToList();

            // Filter out any interactions that were set explicitly and belong to the same target
            RemoveNonExplicitCommandDifferences(editor, scene, differences, new HashSet<Command>(removedToSceneTransitions.Select(t => t.Command)));

            // Remove commands
            SceneEditorRemoveInvalidTransitions.RemoveInvalidTransitions(editor, currentView.BindScope, differences, null);

            // Gather the operations that follow the scene's first key frame
            var oldViewAferScene = editor.ScenesGraph.GetOperationsAfter(scene.KeyFrames[0]).ToList();

            // Remove the scene
            int sceneIndex = editor.View.Scenes.IndexOf(scene);
            // The operations after the key frame were gathered before this removal. The index is
            // kept so a scene moved under a non-main parent returns to the same place. Detaching
            // also satisfies UpdateSceneTransitions, which requires OwnerView to be null.
            editor.View.Scenes.RemoveAt(sceneIndex);

            // Cache modifications or else cloning may fail due to outstanding mutations causing calculated properties to handle mutations
            editor.Flush();

            // make sure we use the current ids for everything that might be cloned
            foreach (var viewElement in DataVisitor.GetObjects(editor.View.Content).OfType<ViewElement>())
            {
                // Identity mappings pin every element still in the view, plus every scene and key
                // frame id, so the remapping below keeps these ids instead of producing new ones.
                writer.SetId(viewElement.Id, viewElement.Id);
            }
            writer.SetSceneId(scene.Id, scene.Id);
            foreach (var s in editor.View.Scenes)
            {
                writer.SetSceneId(s.Id, s.Id);
                foreach (var k in s.KeyFrames)
                {
                    writer.SetSceneId(k.Id, k.Id);
                }
            }

            var nextCommands = new List<CommandNext>();
            // CommandNext objects in the key frame are collected and skipped. Unmatched elements
            // keep their own id, while elements matched to the new parent keep their mapping to
            // the parent's id.
            foreach (var p in scene.KeyFrames[0].Operations.SelectMany(DataVisitor.GetObjects))
            {
                var nextCommand = p as CommandNext;
                if (nextCommand != null)
                {
                    // we'll need to remove the next command, we'll have to use the same location to construct any new transitions
                    nextCommands.Add(nextCommand);
                    continue;
                }

                // Don't clone any existing elements
                var element = p as ViewElement;
                if (element != null && !oldExistingElements.Contains(element.Id))
                {
                    writer.SetId(element.Id, element.Id);
                }
            }

            // Elements used by operations after the key frame also keep their ids, so those
            // operations stay valid after the rewrite.
            foreach (var ve in oldViewAferScene.SelectMany(DataVisitor.GetObjects).OfType<ViewElement>())
            {
                writer.SetId(ve.Id, ve.Id);
            }

            // update animations
            MergeAnimationsIntoExisting(scene.KeyFrames[0].Operations, differences);

            // update the operation target and scene target based on the new parent
            scene.KeyFrames[0].Operations.Clear();
            // MergeAnimationsIntoExisting reads the key frame's old operations, so it has to run
            // before they are cleared. Each difference then gets its element ids resolved through
            // the writer and its scene references remapped before it joins the key frame.
            foreach (var difference in differences)
            {
                foreach (var p in DataVisitor.GetObjects(difference))
                {
                    var element = p as ViewElement;
                    if (element != null)
                    {
                        element.Id = writer.GetId(element.Id, true);
                    }

                    // Remap any scene references
                    writer.RemapOperations(p);
                }

                scene.KeyFrames[0].Operations.Add(difference);
            }

            // Update the commands to the new parent scene
            UpdateSceneTransitions(scene, nextCommands);

            // Remove duplicate interactions
            RemoveDuplicateInteractions(scene.KeyFrames[0].Operations);

            // Now that commands are remaped and scene command imported, replace scene
            scene.ParentScene = (newParent == editor.View.MainScene) ? string.Empty : newParent.Id;
            // The rebuilt operations are relative to the new parent, so any BasedOn value, such as
            // one stored by ChangeParentScene, is cleared.
            if (!string.IsNullOrEmpty(scene.BasedOn))
            {
                scene.BasedOn = string.Empty;
            }

            // Under the main scene the scene goes right after the default scene: if the default
            // scene is at index 2, it is inserted at 3. Otherwise it returns to its old index.
            if (newParent == editor.View.MainScene)
            {
                editor.View.Scenes.Insert(editor.View.Scenes.IndexOf(editor.View.DefaultScene) + 1, scene);
            }
            else
            {
                editor.View.Scenes.Insert(sceneIndex, scene);
            }

            // Remap ids for any transitions, scenes and commands in the remaining operations
            for (int i = 0; i < oldViewAferScene.Count; i++)
            {
                // Later operations are remapped last, once every id mapping above exists.
                foreach (var p in DataVisitor.GetObjects(oldViewAferScene[i]))
                {
                    writer.RemapOperations(p);
                }
            }
        }

        /// <summary>
        /// Restores every transition taken out by RemoveToSceneTransitions, so each again switches
        /// to the moved scene. The first pass runs only when the new parent is not the main scene.
        /// It resolves each trigger at the new parent and adds a switch there, unless an equal
        /// transition with the same trigger, data event and condition exists and overriding is off.
        /// The second pass restores transitions at their source key frame.
        /// </summary>
        private static void UpdateToSceneTransitions(SceneEditor editor, Scene oldParent, Scene newParent, Scene scene, List<SceneTransition> removedToSceneTransitions, bool overrideInteractionsAtNewParent)
        {
            var handledTransitions = new HashSet<SceneTransition>();

            // Update transitions
            if (removedToSceneTransitions.Count > 0)
            {
                // Add transitions to interactions at the new parent
                if (newParent != editor.View.MainScene)
                {
                    editor.EditScene(newParent);
                    foreach (var t in removedToSceneTransitions)
                    {
                        var kfTrigger = editor.ScenesGraph.GetOwner(t.Trigger, true);
                        // A trigger owned by one of the new parent's key frames is resolved from
                        // that key frame, so the editor moves there first.
                        if (kfTrigger.Scene == newParent && kfTrigger != editor.CurrentKeyFrame)
                        {
                            editor.EditKeyFrame(kfTrigger);
                        }
                        // A trigger that can't be resolved at the new parent is skipped here. It
                        // is not added to handledTransitions, so the second pass still restores
                        // it.
                        var trigger = editor.ResolveTrigger(t, false);
                        if (trigger != null)
                        {
                            var existingTransition = editor.GetTransition(newParent, trigger, t.DataEvent, t.Condition);
                            if (existingTransition == null || overrideInteractionsAtNewParent)
                            {
                                if (existingTransition != null)
                                {
                                    editor.RemoveTransition(existingTransition);
                                }
                                editor.AddSwitchToScene(
                                    trigger,
                                    t.DataEvent,
                                    t.Condition != null ? t.Condition.Clone(true) : null,
                                    scene,
                                    t.AutoRevertEvent,
                                    t.AutoRevertDuration);
                                handledTransitions.Add(t);
                            }
                        }
                    }
                    // Flushing applies the first pass's changes before IsBaseOf and the second
                    // pass read the graph.
                    editor.Flush();
                }

                // Add transitions to interactions pointing to the old parent
                var oldParentBased = editor.ScenesGraph.IsBaseOf(newParent, oldParent);
                foreach (var t in removedToSceneTransitions)
                {
                    // Unhandled transitions are always restored at their source. Handled ones are
                    // restored there too, unless IsBaseOf(newParent, oldParent) holds.
                    if (!handledTransitions.Contains(t) || !oldParentBased)
                    {
                        editor.EditKeyFrame(t.SourceKeyFrame);
                        var trigger = editor.ResolveTrigger(t, true);
                        var tx = editor.GetTransition(t.SourceKeyFrame.Scene, trigger, t.DataEvent, t.Condition);
                        // An equal transition is not expected at the source scene when
                        // IsBaseOf(newParent, oldParent) holds. Otherwise an existing one is left
                        // in place and no copy is added.
                        DataContract.Assert(tx == null || !oldParentBased);
                        if (tx == null)
                        {
                            editor.AddSwitchToScene(
                                trigger,
                                t.DataEvent,
                                t.Condition != null ? t.Condition.Clone(true) : null,
                                scene,
                                t.AutoRevertEvent,
                                t.AutoRevertDuration);
                        }
                    }
                }
                editor.Flush();
            }
        }

        private static void UpdateSceneStateGroup(SceneEditor editor, Scene newParent, Scene scene)
        {
            // Under a non-main parent, exclusivity is reapplied against the new parent when the
            // scene has it.
            if (newParent != editor.View.MainScene)
            {
                if (editor.IsExclusive(scene))
                {
                    editor.MakeExclusive(scene);
                }
            }
            else
            {
                // the scene isn't exclusive since it's not overriding any other scene
                scene.StateGroup = string.Empty;
            }
        }

        /// <summary>
        /// Walks the list from last to first, so RemoveAt(i) never shifts the indices still to be
        /// visited. Event-command Adds are grouped by Target; an Add whose command is matched by a
        /// later Add with the same property is dropped, so the last one wins. Example: for [Add X
        /// on T, Add X' on T] where X' matches X, index 0 goes and X' stays. Other Adds that create
        /// a ViewElement are deduplicated inside that element.
        /// </summary>
        private static void RemoveDuplicateInteractions(IList<Operation> differences)
        {
            var commandAdds = new Dictionary<string, List<Add>>();

            for (int i = differences.Count - 1 ; i >= 0; i--)
            {
                var difference = differences[i];
                if (difference.OperationType == OperationType.Add)
                {
                    var add = (Add) difference;
                    if (add.Property.IsEventCommand)
                    {
                        var command = (Command)add.Item;
                        List<Add> adds;
                        if (!commandAdds.TryGetValue(add.Target, out adds))
                        {
                            adds = new List<Add>();
                            commandAdds.Add(add.Target, adds);
                        }

                        // check for an existing match, we only need to match the outcome.
                        foreach ( var prevAdd in adds)
                        {
                            // Only the property and the command's condition are compared, not the
                            // rest of the command.
                            if (prevAdd.Property == add.Property &&
                                ((Command)prevAdd.Item).MatchesCondition(command))
                            {
                                differences.RemoveAt(i);
                                break;
                            }
                        }

                        adds.Add(add);
                    }
                    else
                    {
                        // Go through the created objects to check for duplicates
                        var element = add.Item as ViewElement;
                        if (element != null)
                        {
                            RemoveDuplicateInteractionsElement(element);
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Groups every event command in the element's tree by owning element and property. In each
        /// group of two or more, a command is removed when a later one in the group matches it, so
        /// the last is kept. Example: in [c1, c2, c3] where c3 matches c1, only c1 goes. Removal
        /// happens in the data collection, not in the matches list, so Skip(i + 1) still sees the
        /// whole group.
        /// </summary>
        private static void RemoveDuplicateInteractionsElement(ViewElement element)
        {
            var commands = new Dictionary<DataObject, Dictionary<DataProperty, List<Command>>>();
            foreach (var command in DataVisitor.GetObjects(element).OfType<Command>())
            {
                if (command.ParentProperty != null && 
                    command.ParentProperty.IsEventCommand)
                {
                    Dictionary<DataProperty, List<Command>> props;
                    if (!commands.TryGetValue(command.ParentElement, out props))
                    {
                        props = new Dictionary<DataProperty, List<Command>>();
                        commands.Add(command.ParentElement, props);
                    }

                    List<Command> matches;
                    if (!props.TryGetValue(command.ParentProperty, out matches))
                    {
                        matches = new List<Command>();
                        props.Add(command.ParentProperty, matches);
                    }

                    matches.Add(command);
                }
            }

            foreach (var parent in commands.Values)
            {
                foreach (var matches in parent.Values)
                {
                    if (matches.Count > 1)
                    {
                        // Every command in a group shares ParentElement and ParentProperty, so the
                        // first command's collection holds them all.
                        var matchList = (IDataCollection)matches[0].ParentProperty.GetValue(matches[0].ParentElement);
                        for (int i = 0; i < matches.Count; i++)
                        {
                            var matched = matches[i];
                            if (matches.Skip(i + 1).Any(c => c.MatchesCondition(matched)))
                            {
                                matchList.Remove(matched);
                            }
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// A Remove difference that targets a command is kept only if that command was removed by a
        /// Remove on the path to the scene, and is not among the commands of the transitions taken
        /// out by RemoveToSceneTransitions. Every other command Remove is dropped. Differences that
        /// don't resolve to a command are untouched.
        /// </summary>
        private static void RemoveNonExplicitCommandDifferences(SceneEditor editor, Scene scene, IList<Operation> differences, HashSet<Command> removedCommands)
        {
            // Cache the data commands upfront
            var removes = differences
                .Where(d => d.OperationType == OperationType.Remove).Cast<Remove>()
                .Select(r => new { Operation = r,
                    Command = editor.ToViewObject(r.Target, false) as Command })
                .Where(d => d.Command != null)
                .ToArray();
            if (removes.Length > 0)
            {
                // only cache command removal if its needed
                var priorRemoves = editor.ScenesGraph.GetPathTo(scene, true)
                    .SelectMany(s => s.Operations).Where(d => d.OperationType == OperationType.Remove).Cast<Remove>();
                var commandRemoves = new HashSet<Command>(
                    priorRemoves
                        .Select(r => editor.ToViewObject(r.Target, false))
                        .OfType<Command>());

                // remove commands that have already been explicitly removed
                commandRemoves.ExceptWith(removedCommands);
                foreach (var p in removes)
                {
                    if (!commandRemoves.Contains(p.Command))
                    {
                        differences.Remove(p.Operation);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the base part of an id and adds a fresh '#' suffix, so GetPartialId returns the
        /// same value before and after. Example: 'button1' becomes 'button1#' plus 12 hex digits,
        /// and 'button1#abc' swaps 'abc' for new digits. An id of more than 24 characters without
        /// '#' is cut to its first 24. The type part is handled the same way recursively, and the
        /// recursion stops when it is null or empty.
        /// </summary>
        private static string GenerateNewId(string originalId)
        {
            if (String.IsNullOrEmpty(originalId))
            {
                return originalId;
            }

            string type;
            string id;
            ObjectReference.Split(originalId, out type, out id);
            var splitPos = id.IndexOf('#');
            if (splitPos != -1)
            {
                // In the Guid's default string form, Substring(24, 12) is its last group of 12 hex
                // digits.
                id = id.Substring(0, splitPos) + '#' + Guid.NewGuid().ToString().Substring(24, 12);
            }
            else
            {
                id = id.Substring(0, Math.Min(id.Length, 24)) + '#' + Guid.NewGuid().ToString().Substring(24, 12);
            }
            return ObjectReference.Combine(GenerateNewId(type), id);
        }

        /// <summary>
        /// Reduces an id to the part GenerateNewId keeps: the text before '#', or the first 24
        /// characters when there is no '#'. Example: 'button1#3f2a' and 'button1#9c1e' both give
        /// 'button1', so Differences treats them as one element. The type part is reduced the same
        /// way recursively.
        /// </summary>
        private static string GetPartialId(string originalId)
        {
            if (String.IsNullOrEmpty(originalId))
            {
                return originalId;
            }

            string type;
            string id;
            ObjectReference.Split(originalId, out type, out id);
            var splitPos = id.IndexOf('#');
            if (splitPos != -1)
            {
                id = id.Substring(0, splitPos);
            }
            else
            {
                id = id.Substring(0, Math.Min(id.Length, 24));
            }
            return ObjectReference.Combine(GetPartialId(type), id);
        }

        /// <summary>
        /// Removes from the detached scene every command whose SceneCondition names a different
        /// scene. The visit does not descend into commands, so nested commands are never checked on
        /// their own.
        /// </summary>
        private static void UpdateSceneTransitions(Scene movedScene, IEnumerable<CommandNext> ignoreCommands)
        {
            DataContract.NotNull(movedScene, "movedScene");
            DataContract.Requires(movedScene.OwnerView == null, "Scene must be detached. The scene commands will be modified directyl and attached graphs will not update.");

            DataVisitor.Visit(movedScene, (parent, property, child) =>
                {
                    if (property == null)
                    {
                        // skip the root object
                        return VisitorAction.Continue;
                    }
                    if (property.IsCalculated)
                    {
                        // Do not check calculated properties, we need to update the source property
                        return VisitorAction.Skip;
                    }
                    
                    var command = child as Command;
                    if (command != null)
                    {
                        if (IsConditionalOnScene(command, movedScene))
                        {
                            // Removal happens during the visit, which is one reason the scene must
                            // be detached first.
                            ReplaceCommand(parent, property, command);
                        }
                        return VisitorAction.Skip;
                    }

                    return VisitorAction.Continue;
                 });
        }

        /// <summary>
        /// Only removes, never substitutes. A command in an event-command collection is taken out
        /// of it directly. A command held by an Add with a ParentElement causes the whole Add to be
        /// removed from its owning collection. A command anywhere else is left alone.
        /// </summary>
        private static void ReplaceCommand(DataObject parent, DataProperty property, Command command)
        {
            if (property.IsEventCommand)
            {
                var collection = (IDataCollection)parent;
                collection.Remove(command);
            }
            else
            {
                var add = parent as Add;
                if (add != null && 
                    add.ParentElement != null)
                {
                    DataContract.Assert(command == add.Item);
                    var collection = (IDataCollection)add.ParentProperty.GetValue(add.ParentElement);
                    collection.Remove(add);
                }
            }
        }

        /// <summary>
        /// True only for a ConditionalCommand whose condition is a SceneCondition naming a scene
        /// other than this one. Commands with no condition or another kind of condition give false.
        /// </summary>
        private static bool IsConditionalOnScene(Command command, Scene scene)
        {
            var condCommand = command as ConditionalCommand;
            if (condCommand != null)
            {
                var sceneCondition = condCommand.Condition as SceneCondition;
                if (sceneCondition != null &&
                    sceneCondition.Scene != scene.Id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies Easing, Duration and StartTimeMilliseconds from the scene's old change operations
        /// onto new ones that OperationSearchComparer counts as equal, so rebasing keeps existing
        /// timing. Among equal old operations, the reversed scan keeps the one later in current:
        /// for [a, b], b is added first and a is skipped.
        /// </summary>
        private static void MergeAnimationsIntoExisting(IEnumerable<Operation> current, IList<Operation> actual)
        {
            var animations = new Dictionary<ChangeOperation, ChangeOperation>(new OperationSearchComparer());
            // select all in reverse order so that the earliest duplicate is preferred
            foreach (var animation in current.OfType<ChangeOperation>().Reverse())
            {
                if (!animations.ContainsKey(animation))
                {
                    animations.Add(animation, animation);
                }
            }

            for (int i = 0; i < actual.Count; i++)
            {
                var op = actual[i];
                var changeOp = op as ChangeOperation;
                ChangeOperation oldChange;
                // Only ChangeOperations with a match are changed; every other operation is left as
                // it is.
                if (changeOp != null && animations.TryGetValue(changeOp, out oldChange))
                {
                    op.Easing = oldChange.Easing;
                    op.Duration = oldChange.Duration;
                    op.StartTimeMilliseconds = oldChange.StartTimeMilliseconds;
                }
            }
        }
    }
}
