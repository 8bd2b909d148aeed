using System;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    using Data.Commands;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Clone;
    using Infragistics.Models.Data.Visitors;
    using Infragistics.Prototypes.Model.Views.Operations;
    using System.Linq;

    internal static class SceneEditorBasedOnChange
    {
        #region Methods

        /// <summary>
        /// Change the parent scene of the given scene.
        /// </summary>
        public static void ChangeParentScene(SceneEditor editor, Scene scene, Scene newParent)
        {
            DataContract.Requires(!editor.ScenesGraph.IsBaseOf(scene, newParent), "!ScenesGraph.IsBaseOf(scene, newParent)");
            DataContract.Requires(!editor.ScenesGraph.IsAncestorOf(scene, newParent), "!ScenesGraph.IsAncestorOf(scene, newParent)");

            Scene oldParent = editor.ScenesGraph.GetScene(scene.BasedOnScene, true);

            editor.EditScene(oldParent);


            List<SceneTransition> transitionsTo       = new List<SceneTransition>();
            foreach (var transition in editor.ScenesGraph.GetTransitionsTo(scene).Where(t => t.IsNext).ToArray())
            {
                editor.RemoveTransition(transition);
                transitionsTo.Add(transition);
            }


            editor.View.Scenes.Remove(scene);
            if (string.IsNullOrEmpty(scene.BasedOn))
            {
                scene.BasedOn = scene.ParentScene;
            }
            scene.ParentScene = newParent.Id;
            editor.View.Scenes.Add(scene);

            foreach (var transition in transitionsTo)
            {
                editor.AddSwitchToScene(editor.ResolveTrigger(transition, true), transition.DataEvent, transition.Condition, scene, transition.AutoRevertEvent, transition.AutoRevertDuration);
            }

            if (editor.IsExclusive(scene))
            {
                editor.MakeExclusive(scene);
            }
        }

        /// <summary>
        /// Change the based-on scene of the given scene.
        /// </summary>
        public static void ChangeBasedOnScene(SceneEditor editor, Scene scene, Scene newParent, bool overrideInteractionsAtNewParent)
        {
            DataContract.Requires(!editor.ScenesGraph.IsBaseOf(scene, newParent), "!ScenesGraph.IsBaseOf(scene, newParent)");
            DataContract.Requires(!editor.ScenesGraph.IsAncestorOf(scene, newParent), "!ScenesGraph.IsAncestorOf(scene, newParent)");

            Scene oldParent = editor.ScenesGraph.GetScene(scene.BasedOnScene, true);

            if (oldParent == newParent)
            {
                return;
            }

            editor.EditScene(oldParent);

            // Get the scenes based on this one
            var childScenes = editor.ScenesGraph.GetBasedOnScenes(scene, true).ToArray();
            
            // Get the transitions to this scene

            List<SceneTransition> transitionsTo = new List<SceneTransition>();
            foreach (var transition in editor.ScenesGraph.GetTransitionsTo(scene).Where(t => t.IsNext).ToArray())
            {
                editor.RemoveTransition(transition);
                transitionsTo.Add(transition);
            }

            editor.Flush();

            // Get the old view objects

            var oldExistingElements = new HashSet<string>();
            var writer              = new MappingCloneWriter(GenerateNewId);
            var oldView             = editor.GetViewAtKeyFrame(scene.KeyFrames[0]);
            var newView             = editor.GetViewAtScene(newParent);

            // Newview is the source and oldView the target, so each Operation turns the new base
            // into this scene's first keyframe. When matching pairs two elements with different
            // IDs, the target ID is recorded as already existing and mapped to the source ID, so
            // cloned operations address the element as it exists under the new base.
            List<Operation> differences = Differences.GetDifferences(newView.Content, oldView.Content, GetPartialId, (sourceId, targetId) =>
                {
                    if (sourceId != targetId)
                    {
                        oldExistingElements.Add(targetId);
                        writer.SetId(targetId, sourceId);
                    }
                }).ToList();

            // Only removals of commands that an ancestor scene also removes are kept as true
            // deletions. A command missing only because an incoming Next transition was taken off
            // above is not counted as one of those ancestor removals.
            RemoveNonExplicitCommandDifferences(editor, scene, differences, new HashSet<Command>(transitionsTo.Select(t => t.Command)));

            {
                // Remove the scene from the view so it is not a part of the storyboard. This
                // will be added back later in the operation.

                int index = editor.View.Scenes.IndexOf(scene);
                // The scene must be detached before UpdateSceneTransitions, which requires
                // OwnerView to be null. The index is kept so the scene goes back to the same
                // position in the list.
                editor.View.Scenes.RemoveAt(index);

                // Initialize the IDs to the current IDs so the same are kept.

                foreach (var element in DataVisitor.GetObjects(editor.View.Content).OfType<ViewElement>())
                {
                    writer.SetId(element.Id, element.Id);
                }

                writer.SetId(scene.Id, scene.Id);
                foreach (var s in editor.View.Scenes)
                {
                    writer.SetId(s.Id, s.Id);
                    foreach (var k in s.KeyFrames)
                    {
                        writer.SetId(k.Id, k.Id);
                    }
                }

                // Calculate all of the updates we need to make to the scene transitions
                var ignoreCommands = new List<CommandNext>();
                // Next commands already in the first keyframe are kept as Next by
                // UpdateSceneTransitions. New elements in that keyframe keep their IDs unless
                // matching has already mapped them to an element in the new base.
                foreach (var id in scene.KeyFrames[0].Operations.SelectMany(DataVisitor.GetObjects))
                {
                    CommandNext nextCommand = id as CommandNext;
                    if (nextCommand != null)
                    {
                        ignoreCommands.Add(nextCommand);
                    }
                    else if (id is ViewElement element && !oldExistingElements.Contains(element.Id))
                    {
                        writer.SetId(element.Id, element.Id);
                    }
                }

                // Later keyframes and scenes based on this one refer to these elements by ID, so
                // those IDs are pinned here and the operations are remapped after the scene is
                // reinserted. Union removes duplicate operations.
                var otherOperations = scene.KeyFrames.Skip(1).SelectMany(k => k.Operations)
                                           .Union(childScenes.SelectMany(s => s.Operations))
                                           .ToArray();
                foreach (var operation in otherOperations)
                {
                    foreach (var element in DataVisitor.GetObjects(operation).OfType<ViewElement>())
                    {
                        writer.SetId(element.Id, element.Id);
                    }
                }

                // Merge in the animations.
                var merges = MergeAnimationsIntoExisting(scene.KeyFrames[0].Operations, differences).ToList();
                // The cloned merge result fully replaces the first keyframe's operations. Cloning
                // through the writer applies the ID mapping built above.
                scene.KeyFrames[0].Operations.Clear();
                foreach (var merge in merges)
                {
                    scene.KeyFrames[0].Operations.Add(merge.Clone(writer));
                }

                UpdateSceneTransitions(scene, ignoreCommands);
                RemoveDuplicateInteractions(scene.KeyFrames[0].Operations);

                scene.ParentScene = newParent.Id;
                // The scene now follows its new parent alone, so any explicit based-on link is
                // cleared.
                if (!string.IsNullOrEmpty(scene.BasedOn))
                {
                    scene.BasedOn = string.Empty;
                }

                editor.View.Scenes.Insert(index, scene);

                foreach (Operation operation in otherOperations)
                {
                    writer.RemapOperationIds(operation);
                }

                // Now create any updated interactions to other scenes.

                // Put the transitions in. First users are redirecting to the scenes directly. If the scene itself
                // has explicit interactions like this and we do not override then we should ignore this transition.
                var usedTransitions = new HashSet<SceneTransition>();
                if (transitionsTo.Count > 0)
                {
                    // Incoming Next transitions are recreated on the new parent. An existing
                    // transition with the same trigger, event and condition is replaced only when
                    // overrideInteractionsAtNewParent is set.
                    editor.EditScene(newParent);
                    foreach (var transition in transitionsTo)
                    {
                        KeyFrame keyframe = editor.ScenesGraph.GetOwner(transition.TriggerObject, true);
                        // The trigger's own keyframe is edited only when it belongs to the new
                        // parent. Otherwise the new parent scene set by EditScene above stays the
                        // one being edited.
                        if (keyframe.Scene == newParent)
                        {
                            editor.EditKeyFrame(keyframe);
                        }

                        ViewElement element = editor.ResolveTrigger(transition, false);

                        if (element != null)
                        {
                            var existing = editor.GetTransition(newParent, element, transition.DataEvent, transition.Condition);
                            if (existing == null || overrideInteractionsAtNewParent)
                            {
                                if (existing != null)
                                {
                                    editor.RemoveTransition(existing);
                                }

                                editor.AddNextScene(element, transition.DataEvent, transition.Condition is object ? transition.Condition.Clone(true) : null, scene, transition.AutoRevertEvent, transition.AutoRevertDuration);
                                usedTransitions.Add(transition);
                            }
                        }
                    }
                }

                // When the new parent is a base of the old parent, a transition recreated on the
                // new parent is inherited along the old path. Re-adding it as a switch would only
                // duplicate it.
                var parentSceneIsBaseOfOldParent = editor.ScenesGraph.IsBaseOf(newParent, oldParent);

                // Now redirect any existing users.
                foreach (var transition in transitionsTo)
                {
                    if (usedTransitions.Contains(transition) && parentSceneIsBaseOfOldParent)
                    {
                        // Skip any explicit transitions. Only those through the animation are
                        // good.
                        continue; // Skip any explicit transitions. Only those through the animation are good.
                    }

                    editor.EditKeyFrame(transition.SourceKeyFrame);
                    ViewElement source = editor.ResolveTrigger(transition, true);

                    var existing = editor.GetTransition(transition.SourceKeyFrame.Scene, source, transition.DataEvent, transition.Condition);

                    // This is expected to hold when the new parent is a base of the old parent,
                    // because the matching transition was taken out earlier.
                    DataContract.Assert(existing == null || !parentSceneIsBaseOfOldParent);

                    if (existing == null)
                    {
                        editor.AddSwitchToScene(source, transition.DataEvent, transition.Condition is object ? transition.Condition.Clone(true) : null, scene, transition.AutoRevertEvent, transition.AutoRevertDuration);
                    }
                }

                // Now update any explicit switch to scene commands, such as the outgoing interactions of the new parentscene.
                foreach (var transition in editor.ScenesGraph.GetTransitionsFrom(newParent).Where(t => t.IsSwitchTo && t.TargetScene == scene).ToArray())
                {
                    editor.EditKeyFrame(transition.SourceKeyFrame);
                    ViewElement source = editor.ResolveTrigger(transition, true);
                    editor.RemoveTransition(transition);
                    editor.AddNextScene(source, transition.DataEvent, transition.Condition is object 
                                                                    ? transition.Condition.Clone(true) 
                                                                    : null, scene, transition.AutoRevertEvent, transition.AutoRevertDuration);
                    
                }

                if (editor.IsExclusive(scene))
                {
                    editor.MakeExclusive(scene);
                }
            }

        }

        /// <summary>
        /// This will return the same ID except with the #'s after the first stripped off. The first is
        /// left so it is part of the same model.
        /// </summary>
        /// <param name="originalId">Original ID.</param>
        /// <returns>Potentially new ID.</returns>
        internal static string GetPartialId(string originalId)
        {
            if (string.IsNullOrEmpty(originalId))
            {
                return originalId;
            }

            ObjectReference.Split(originalId, out string parentId, out string id);

            int i = id.IndexOf('#');
            if (i != -1)
            {
                id = id.Substring(0, i);
            }
            else
            {
                // Just drop the guid portion
                id = id.Substring(0, Math.Min(id.Length, 24));
            }

            // The parent part is trimmed recursively, so every level of a compound reference loses
            // its suffix.
            return ObjectReference.Combine(GetPartialId(parentId), id);
        }

        /// <summary>
        /// It is common that interactions in a base class will remain implicit and that we will have an add
        /// in the model where the inhertigin scene will have the scene in the model already, but if it interacts
        /// directly it will mean that the merge would either have to check if there is an existing but modified 
        /// link already there.
        /// </summary>
        private static void RemoveDuplicateInteractions(IList<Operation> differences)
        {
            var existing = new Dictionary<string, List<Add>>();
            // The loop walks backwards, so calling RemoveAt(i) leaves the positions still to visit
            // unchanged. It removes the earlier of two event-command adds on the same target and
            // property with matching conditions, and the later add survives.
            for (int i = differences.Count - 1; i >= 0; i--)
            {
                var difference = differences[i];
                if (difference.OperationType == OperationType.Add)
                {
                    var add = (Add)difference;
                    if (add.Property.IsEventCommand)
                    {
                        var command = (Command)add.Item;

                        if (!existing.TryGetValue(add.Target, out var adds))
                        {
                            adds = new List<Add>();
                            existing.Add(add.Target, adds);
                        }
                        
                        foreach (var a in adds)
                        {
                            if (a.Property == add.Property && 
                                ((Command)a.Item).MatchesCondition(command))
                            {
                                differences.RemoveAt(i);
                                break;
                            }
                        }

                        // The add is recorded even after it has been removed. This has no effect,
                        // because the matching add is already in the list.
                        adds.Add(add);
                    }
                    else if (add.Item is ViewElement element)
                    {
                        RemoveDuplicateInteractionsElement(element);
                    }
                }
            }
        }
        /// <summary>
        /// It is common that interactions in a base class will remain implicit and that we will have an add
        /// in the model where the inhertigin scene will have the scene in the model already, but if it interacts
        /// directly it will mean that the merge would either have to check if there is an existing but modified 
        /// link already there.
        /// </summary>
        private static void RemoveDuplicateInteractionsElement(ViewElement element)
        {
            var existing = new Dictionary<DataObject, Dictionary<DataProperty, List<Command>>>();
            foreach (var expression in DataVisitor.GetObjects(element).OfType<Command>())
            {
                if (expression.ParentProperty != null && expression.ParentProperty.IsEventCommand)
                {
                    if (!existing.TryGetValue(expression.ParentElement, out var props))
                    {
                        props = new Dictionary<DataProperty, List<Command>>();
                        existing.Add(expression.ParentElement, props);
                    }

                    if (!props.TryGetValue(expression.ParentProperty, out var commands))
                    {
                        commands = new List<Command>();
                        props.Add(expression.ParentProperty, commands);
                    }

                    commands.Add(expression);
                }
            }

            foreach (var byProp in existing.Values)
            {
                foreach (var commands in byProp.Values)
                {
                    if (commands.Count > 1)
                    {
                        var collection = (IDataCollection)commands[0].ParentProperty.GetValue(commands[0].ParentElement);

                        for (int i = 0; i < commands.Count; i++)
                        {
                            var current = commands[i];
                            // Only a command that has a later match is removed, so the last
                            // command in each group of matches survives.
                            if (commands.Skip(i + 1).Any(c => c.MatchesCondition(current)))
                            {
                                collection.Remove(current);
                            }
                        }
                    }
                }
            }
        }

        private static void RemoveNonExplicitCommandDifferences(SceneEditor editor, Scene scene, IList<Operation> differences, HashSet<Command> removedCommands)
        {
            var removals = differences.Where(d => d.OperationType == OperationType.Remove).
                                       Cast<Remove>().
                                       Select(r => new { Operation = r, Command = editor.ToViewObject(r.Target, false) as Command }).
                                       Where(d => d.Command != null).ToArray();

            if (removals.Length > 0)
            {
                // Next remove deletions of commands from other scenes. Those are not true deletions since they can
                // inherited from the base scene and thus dont need to be included.
                var otherDeletions = editor.ScenesGraph.GetPathTo(scene, true).SelectMany(s => s.Operations).Where(d => d.OperationType == OperationType.Remove).ToArray();
                var viewDeletions = new HashSet<Command>(otherDeletions.Cast<Remove>().Select(r => editor.ToViewObject(r.Target, false)).OfType<Command>());
                viewDeletions.ExceptWith(removedCommands);

                foreach (var removal in removals)
                {
                    if (!viewDeletions.Contains(removal.Command))
                    {
                        differences.Remove(removal.Operation);
                    }
                }
            }
        }

        private static string GenerateNewId(string originalId)
        {
            if (string.IsNullOrEmpty(originalId))
            {
                return originalId;
            }

            ObjectReference.Split(originalId, out string parentId, out string id);

            int i = id.IndexOf('#');
            if (i != -1)
            {
                // A '#' suffix is replaced with the last 12 characters of a new GUID. This keeps
                // the base part readable by GetPartialId while making the ID unique.
                id = id.Substring(0, i) + '#' + System.Guid.NewGuid().ToString().Substring(24, 12);
            }
            else
            {
                // Just drop the guid portion
                id = id.Substring(0, Math.Min(id.Length, 24)) + '#' + System.Guid.NewGuid().ToString().Substring(24, 12);
            }

            return ObjectReference.Combine(GenerateNewId(parentId), id);
        }

        /// <summary>
        /// In the case where a child scene has an interaction that changes the Next scene to
        /// something else then we need to change that Next into a SWitch to scene command for the
        /// previous scene.
        /// 
        /// Need to pass an ignore list of commands to keep Next's around that shouldn't change. For
        /// example the command which animates the scene to this new one should not be switched.
        /// 
        /// </summary>
        private static void UpdateSceneTransitions(Scene movedScene, System.Collections.Generic.IEnumerable<CommandNext> ignoreCommands)
        {
            DataContract.NotNull(movedScene, nameof(movedScene));
            // Commands are replaced in place, so the scene has to be detached, or any attached
            // scene graphs would become stale.
            DataContract.Requires(movedScene.OwnerView == null,
                                  "Scene must be detached. The scene commands will be modified directyl and attached graphs will not update.");
            DataVisitor.Visit(movedScene, (parent, property, child) =>
            {
                if (property == null)
                {
                    return VisitorAction.Continue;
                }

                if (property.IsCalculated)
                {
                    return VisitorAction.Skip;
                }

                if (child is Command command)
                {
                    if (IsConditionalOnScene(command, movedScene))
                    {
                        // A command whose condition names a different scene is dropped. Such a
                        // condition depends on the old scene arrangement.
                        ReplaceCommand(parent, property, command, null);
                    }
                    else
                    {
                        var newCommand = ConvertToNextToSwitchTo(command, ignoreCommands);

                        if (newCommand != null)
                        {
                            ReplaceCommand(parent, property, command, newCommand);
                        }
                    }
                    // A command's subtree is never visited, so nested commands are not converted a
                    // second time.
                    return VisitorAction.Skip;
                }

                return VisitorAction.Continue;
            });
        }

        private static void ReplaceCommand(DataObject parent, DataProperty property, Command command, Command newCommand)
        {
            if (property.IsEventCommand)
            {
                var collection = (IDataCollection)parent;
                collection.Remove(command);
                if (newCommand != null)
                {
                    collection.Add(newCommand);
                }
            }
            else if (parent is Add add && add.ParentElement != null)
            {
                // The only command reached under an Add is assumed to be its Item. A removal drops
                // the whole Add from the collection that holds it.
                DataContract.Assert((object)command == (object)add.Item);
                if (newCommand == null)
                {
                    var collection = (IDataCollection)add.ParentProperty.GetValue(add.ParentElement);
                    collection.Remove(add);
                }
                else
                {
                    add.Item = newCommand;
                }
            }
        }

        private static bool IsConditionalOnScene(Command command, Scene scene)
        {
            if (command is ConditionalCommand conditional)
            {
                if (conditional.Condition is SceneCondition sceneCondition)
                {
                    // A condition naming this same scene is kept. Only conditions on other scenes
                    // count.
                    if (sceneCondition.Scene != scene.Id)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Check if the given command is a Next and then convert it to a SwitchToScene
        /// </summary>
        private static Command ConvertToNextToSwitchTo(Command command, IEnumerable<Command> ignoreCommands)
        {
            //If we have a next or switch to scene command, we need to make sure whichever way
            //we are going that the other one should be opposite. 
            if (command is ConditionalCommand conditional)
            {
                // The condition is cloned deeply and only its inner command is swapped, so the
                // original conditional is not changed.
                if (conditional.Command is CommandNext commandNext && !ignoreCommands.Any(c => c.Matches(commandNext)))
                {
                    CommandSwitchTo switchToCmdCollection = Commands.SwitchTo(commandNext.SceneId, commandNext.AutoRevertEvent, commandNext.AutoRevertDuration);
                    var switchToCanInner = conditional.Clone<ConditionalCommand>(true);
                    switchToCanInner.Command = switchToCmdCollection;

                    return switchToCanInner;
                }
            }
            else if (command is CommandNext next && !ignoreCommands.Any(c => c.Matches(next)))
            {
                return Commands.SwitchTo(next.SceneId, next.AutoRevertEvent, next.AutoRevertDuration);
            }

            return null;
        }

        private static IEnumerable<Operation> MergeAnimationsIntoExisting(IEnumerable<Operation> current, IList<Operation> actual)
        {
            // This is code to ensure that a transition that is overwritten will
            // keep the timing from the previous explicit changes.
            Dictionary<ChangeOperation, ChangeOperation> searchList = new Dictionary<ChangeOperation, ChangeOperation>(new OperationSearchComparer());

            // The list is read in reverse, and the first change for each key is the one kept. This
            // means the last matching change in the current operations supplies the timing.
            foreach (var change in current.OfType<ChangeOperation>().Reverse())
            {
                if (!searchList.ContainsKey(change))
                {
                    searchList.Add(change, change);
                }
            }
            for (int i = 0; i < actual.Count; i++)
            {
                var other = actual[i];
                if (other is ChangeOperation changeOp)
                {
                    // A matching new change takes its easing, duration and start time from the old
                    // explicit change. The new change object is changed in place.
                    if (searchList.TryGetValue(changeOp, out var found))
                    {
                        other.Easing                    = found.Easing;
                        other.Duration                  = found.Duration;
                        other.StartTimeMilliseconds     = found.StartTimeMilliseconds;
                        yield return other;
                        continue;
                    }
                }
                yield return other;
            }
        }
        #endregion
    }
}
