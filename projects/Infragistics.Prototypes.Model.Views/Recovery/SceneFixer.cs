/*
 * Finds scenes with broken references and the commands that point at them, then removes both from
 * the view. PrepareFix(View) must run first: it creates the document wrapper and indexes the
 * scenes by Id, and the per-value PrepareFix then collects commands during the walk. Fix builds a
 * BasedOn graph and marks scenes whose parent or BasedOn target is missing, plus every scene
 * derived from them. It removes those scenes, then removes each command whose target scene is
 * unknown or was removed. The fields carry this state from the prepare calls to Fix.
 */
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Recovery
{
    internal class SceneFixer : IFixer
    {
        /// <summary>
        /// Scenes by Id. Dictionary.Add in PrepareFix throws when two scenes share an Id. The map
        /// is not updated when scenes are removed, so later lookups still find removed scenes.
        /// </summary>
        private Dictionary<string, Scene> _scenes;
        private List<Command> _commands;
        /// <summary>
        /// The visitor keeps no state, so one shared instance serves every fixer; its results go
        /// into the dictionary passed as the visit argument.
        /// </summary>
        private static readonly CommandVisitor _CommandVisitor = new CommandVisitor();
        /// <summary>
        /// Used by RemoveCommand to find the parent of a command that is not held by an event
        /// property.
        /// </summary>
        private DataDocument _document;

        public bool PrepareFix(View view, FixReport fixReport)
        {
            _document = new DataDocument(view);
            _scenes = new Dictionary<string, Scene>();
            _commands = new List<Command>();

            foreach (Scene scene in view.Scenes)
            {
                _scenes.Add(scene.Id, scene);
            }
            
            return false;
        }

        public VisitorAction PrepareFix(DataObject source, DataProperty property, DataObject value, FixReport fixReport)
        {
            // Commands are collected and Skip is returned for them; other values return Continue.
            // The inner command of a ConditionalCommand is reached later through the visitor.
            if (value is Command)
            {
                _commands.Add((Command)value);
                return VisitorAction.Skip;
            }
            return VisitorAction.Continue;
        }

        public void Fix(FixReport report)
        {
            var removedScenes = SelectScenesToRemove(report);
            // Any unfixed error in the report, such as a BasedOn cycle, leaves the view untouched.
            if (report.UnfixedErrors.Count > 0)
            {
                return;
            }

            foreach (Scene scene in removedScenes)
            {
                // The cast expects every scene to sit directly in a View's Scenes.
                View view = (View)scene.ParentElement;
                view.Scenes.Remove(scene);
                report.ReportFix(new ElementRemovedFix(scene, SR.FixDescriptionRemovedInvalidState(scene.Title)));
            }
            
            // Runs after scene removal and is given the removed set, so commands aimed at removed
            // scenes are dropped as well as those aimed at unknown Ids.
            var removedCommands = SelectCommandsToRemove(report, removedScenes);

            foreach (Command command in removedCommands)
            {
                RemoveCommand(command);
                report.ReportFix(new ElementRemovedFix(command, SR.FixDescriptionRemovedCommandReferencingInvalidTarget));
            }
        }

        private IEnumerable<Command> SelectCommandsToRemove(FixReport report, HashSet<Scene> removedScenes)
        {
            List<Command> commandsToRemove = new List<Command>();
            Dictionary<string, List<Command>> commandsBySceneRef = new Dictionary<string, List<Command>>();

            foreach (Command command in _commands)
            {
                command.Visit(_CommandVisitor, commandsBySceneRef);
            }

            foreach (KeyValuePair<string, List<Command>> pair in commandsBySceneRef)
            {
                string sceneRef = pair.Key;
                Scene scene;

                // _scenes still holds removed scenes, hence the second check. Example: two
                // CommandApply with SceneId "s2", where s2 was removed, yield two
                // InvalidCommandSceneReference errors, and both commands are removed.
                if (!_scenes.TryGetValue(sceneRef, out scene) || removedScenes.Contains(scene))
                {
                    foreach (var command in pair.Value)
                    {
                        report.ReportError(new InvalidCommandSceneReference(command, sceneRef));
                    }

                    commandsToRemove.AddRange(pair.Value);
                }
            }

            return commandsToRemove;
        }

        private HashSet<Scene> SelectScenesToRemove(FixReport report)
        {
            HashSet<Scene> sceneRefs = new HashSet<Scene>();
            var basedOnGraph = new Graph<Scene, BasedOnEdge>();
            var interactionGraph = new Graph<Scene, InteractionEdge>();

            foreach (Scene scene in _scenes.Values)
            {
                if (!string.IsNullOrEmpty(scene.ParentScene))
                {
                    Scene parentRef;
                    // A missing parent marks the scene for removal; an existing parent only adds
                    // an edge to interactionGraph.
                    if (!_scenes.TryGetValue(scene.ParentScene, out parentRef))
                    {
                        report.ReportError(new InvalidParentReference(scene, scene.ParentScene));
                        sceneRefs.Add(scene);
                    }
                    else
                    {
                        interactionGraph.AddEdge(new InteractionEdge(parentRef, scene));
                    }
                }
                // With no BasedOn, the parent counts as the base. If ParentScene is also missing,
                // both an InvalidParentReference and an InvalidBasedOnReference are reported,
                // while the set keeps the scene once.
                string basedOnRefId = string.IsNullOrEmpty(scene.BasedOn) ? scene.ParentScene : scene.BasedOn;
                if (!string.IsNullOrEmpty(basedOnRefId))
                {
                    Scene basedOnRef;
                    if (!_scenes.TryGetValue(basedOnRefId, out basedOnRef))
                    {
                        report.ReportError(new InvalidBasedOnReference(scene, basedOnRefId));
                        sceneRefs.Add(scene);
                    }
                    else
                    {
                        // Edges run from the base to the derived scene, so a walk from a scene
                        // reaches every scene built on it. Example: C is based on B, and B on a
                        // missing Id. B is marked, and the walk from B adds C.
                        basedOnGraph.AddEdge(new BasedOnEdge(basedOnRef, scene));
                    }
                }
            }

            // Checked before the reachability walk below, which would not terminate on a cycle; a
            // cycle stops the fix, so the walk is skipped.
            if (!basedOnGraph.IsAcyclic())
            {
                report.ReportUnfixedError(new ErrorDescription(ErrorKind.BasedOnCycle, SR.ErrorDescriptionBasedOnCycle));
                // The scenes found so far are returned; Fix then stops on the unfixed error.
                return sceneRefs;
            }

            // Scenes based on a removed scene are removed too; the walk runs over a snapshot
            // of the set, which is grown as it goes.
            foreach (Scene scene in new List<Scene>(sceneRefs))
            {
                foreach (var reachable in basedOnGraph.GetReachableFrom(scene))
                {
                    sceneRefs.Add(reachable);
                }
            }

            return sceneRefs;
        }

        private void RemoveCommand(Command command)
        {
            // A command held directly by an event property is removed from that property's
            // collection on the parent element.
            if (command.ParentProperty != null && command.ParentProperty.IsEventCommand)
            {
                IDataCollection parentCollection = (IDataCollection)command.ParentProperty.GetValue(command.ParentElement);
                parentCollection.Remove(command);
            }
            else
            {
                // Otherwise the parent object is looked up in the document. For a
                // ConditionalCommand the whole conditional is removed through a recursive call, so
                // its own parent decides the next step.
                DataObject parent = _document.GetParent<DataObject>(command);
                if (parent is ConditionalCommand)
                {
                    RemoveCommand((ConditionalCommand)parent);
                }
                else if (parent is Operation)
                {
                    RemoveOperation((Operation)parent);
                }
                else
                {
                    // Any other parent type throws instead of leaving the command in place.
                    throw DataContract.RaiseInvalidOperationException("Unsupported command parent: {0}", parent);
                }
            }
        }

        private void RemoveOperation(Operation operation)
        {
            // With no parent property, the operation is left as it is.
            if (operation.ParentProperty != null)
            {
                // Operations are removable only from a KeyFrame's Operations or a SharedControl's
                // Customizations; any other parent property throws.
                if (operation.ParentProperty == KeyFrame.OperationsProperty)
                {
                    ((KeyFrame)operation.ParentElement).Operations.Remove(operation);
                }
                else if (operation.ParentProperty == SharedControl.CustomizationsProperty)
                {
                    ((SharedControl)operation.ParentElement).Customizations.Remove(operation);
                }
                else
                {
                    throw DataContract.RaiseInvalidOperationException("Unsupported operation parent property: {0}", operation.ParentProperty);
                }
            }
        }

        /// <summary>
        /// Edge from a base scene to a scene based on it.
        /// </summary>
        private class BasedOnEdge : Edge<Scene>
        {
            public BasedOnEdge(Scene from, Scene to)
                : base(@from, to)
            {
            }
        }

        /// <summary>
        /// Edge from a parent scene to its child scene.
        /// </summary>
        private class InteractionEdge : Edge<Scene>
        {
            public InteractionEdge(Scene from, Scene to)
                : base(@from, to)
            {
            }
        }

        /// <summary>
        /// Groups commands by the SceneId they target. Apply, Next, SwitchTo, GoTo and Revert are
        /// recorded; the other command kinds and conditions add nothing.
        /// </summary>
        private class CommandVisitor : ICommandVisitor<Dictionary<string, List<Command>>>
        {
            public void Visit(CommandApply command, Dictionary<string, List<Command>> arg)
            {
                Append(arg, command.SceneId, command);
            }

            public void Visit(CommandBack command, Dictionary<string, List<Command>> arg)
            {
            }

            public void Visit(CommandClose command, Dictionary<string, List<Command>> arg)
            {
            }

            public void Visit(CommandNavigate command, Dictionary<string, List<Command>> arg)
            {
            }

            public void Visit(CommandNext command, Dictionary<string, List<Command>> arg)
            {
                Append(arg, command.SceneId, command);
            }

            public void Visit(CommandSwitchTo command, Dictionary<string, List<Command>> arg)
            {
                Append(arg, command.SceneId, command);
            }

            public void Visit(CommandGoTo command, Dictionary<string, List<Command>> arg)
            {
                Append(arg, command.SceneId, command);
            }

            public void Visit(CommandRevert command, Dictionary<string, List<Command>> arg)
            {
                Append(arg, command.SceneId, command);
            }

            public void Visit(CommandOpenUrl command, Dictionary<string, List<Command>> arg)
            {
            }

            public void Visit(ConditionalCommand command, Dictionary<string, List<Command>> arg)
            {
                if (command != null)
                {
                    // The inner command is recorded, not the conditional; RemoveCommand later
                    // climbs from it to the conditional.
                    command.Command.Visit(this, arg);
                }
            }

            public void Visit(CommandCondition condition, Dictionary<string, List<Command>> arg)
            {
            }

            /// <summary>
            /// Creates the list the first time a key is seen, so each key maps to every value
            /// appended for it, in order.
            /// </summary>
            private static void Append<TKey, TValue>(IDictionary<TKey, List<TValue>> map, TKey key, TValue value)
            {
                List<TValue> list;
                if (!map.TryGetValue(key, out list))
                {
                    list = new List<TValue>();
                    map.Add(key, list);
                }
                list.Add(value);
            }
        }
    }
}
