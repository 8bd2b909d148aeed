/*
 * Builds trees of the scenes reachable from a view's default scene by following scene transitions
 * over a SceneGraph of the view's owner. GetSceneTree follows forward and backward transitions and
 * attaches the children it finds. GetDisconnectedStates also follows disconnected transitions but
 * attaches no children; it collects each item reached by a disconnected transition and builds a
 * navigation subtree under it. Both walks skip any target already on the path back to the root, so
 * cycles end, and each walk keeps only one transition per target scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Services.Export
{
    /// <summary>
    /// Builder for states tree.
    /// </summary>
    public class SceneTreeBuilder
    {
        /// <summary>
        /// Filter for the disconnected walk: the navigation kinds plus Disconnected.
        /// </summary>
        private static Func<SceneTransition, bool> NavigationAndDisconnectedTransitions
        {
            get { return transition => NavigationTransitions(transition) || transition.Kind == TransitionKind.Disconnected; }
        }

        private static Func<SceneTransition, bool> NavigationTransitions
        {
            get { return transition => transition.Kind == TransitionKind.Forward || transition.Kind == TransitionKind.Backward; }
        }

        /// <summary>
        /// Gets a list of all the disconnected states in the interaction root given state.
        /// </summary>
        /// <param name="page">Some root page.</param>
        /// <returns>List of disconnected states.</returns>
        public List<SceneTreeItem> GetDisconnectedStates(View page)
        {
            var disconnectedStates = new List<SceneTreeItem>();
            var sceneGraph = new SceneGraph(new DataDocument(page.OwnerView));
            // The root item has no parent or transition, so only its descendants can be collected.
            LoadDisconnectedState(sceneGraph, new SceneTreeItem { Item = page.DefaultScene }, disconnectedStates);

            return disconnectedStates;
        }

        /// <summary>
        /// Gets the state tree starting from the root state.
        /// </summary>
        /// <param name="page">Some page.</param>
        /// <returns>State tree.</returns>
        public SceneTreeItem GetSceneTree(View page)
        {
            var root = new SceneTreeItem { Item = page.DefaultScene };
            var sceneGraph = new SceneGraph(new DataDocument(page.OwnerView));

            GetSceneTree(sceneGraph, root);

            return root;
        }

        private void LoadDisconnectedState(SceneGraph sceneGraph, SceneTreeItem root, List<SceneTreeItem> disconnectedStates)
        {
            var scene = sceneGraph.GetSceneInstance(root.Item);
            var relevantTransitions = GetTransitions(scene, NavigationAndDisconnectedTransitions);
            foreach (var transition in relevantTransitions)
            {
                // A target that is already an ancestor would make the recursion loop forever.
                if (IsUpInTheTree(root, transition.TargetScene))
                {
                    continue;
                }

                // The child links to root through Parent but is not added to root.Children, so
                // this walk builds no tree of its own; only the items in disconnectedStates are
                // used.
                var child = new SceneTreeItem { Parent = root, Item = transition.TargetScene, Transition = transition };
                if (transition.Kind == TransitionKind.Disconnected)
                {
                    disconnectedStates.Add(child);
                    // This fills the collected item's navigation subtree, and the walk below then
                    // continues from it, so later disconnected transitions are found as well.
                    GetSceneTree(sceneGraph, child);
                }
                
                LoadDisconnectedState(sceneGraph, child, disconnectedStates);
            }
        }

        private void GetSceneTree(SceneGraph sceneGraph, SceneTreeItem parent)
        {
            var scene = sceneGraph.GetSceneInstance(parent.Item);
            var relevantTransitions = GetRelevantTransitions(scene);
            foreach (var transition in relevantTransitions)
            {
                // Only repeats along one root path are skipped, so the same scene can still appear
                // on several branches.
                if (IsUpInTheTree(parent, transition.TargetScene))
                {
                    continue;
                }

                var child = new SceneTreeItem { Parent = parent, Item = transition.TargetScene, Transition = transition };
                parent.Children.Add(child);

                GetSceneTree(sceneGraph, child);
            }
        }

        private static IList<SceneTransition> GetRelevantTransitions(SceneInstance scene)
        {
            return GetTransitions(scene, NavigationTransitions);
        }

        private static IList<SceneTransition> GetTransitions(SceneInstance scene, Func<SceneTransition, bool> filter)
        {
            // Transitions are grouped by target scene. In each group, the transition that is a
            // to-scene transition whose DefaultTargetStateName equals the target's Title is
            // preferred, otherwise the first one is used, so two forward transitions to scene X
            // yield a single child.
            return (from t in scene.Transitions.Where(filter)
                   group t by t.TargetScene
                   into g
                   select g.FirstOrDefault(s => s.IsToScene && s.DefaultTargetStateName == s.TargetScene.Title) ?? g.First()).ToList();
        }

        /// <summary>
        /// Walks Parent links upward from the given item itself, comparing scenes by reference.
        /// </summary>
        private bool IsUpInTheTree(SceneTreeItem parent, Scene scene)
        {
            if (parent.Item == scene)
            {
                return true;
            }

            return parent.Parent != null && IsUpInTheTree(parent.Parent, scene);
        }
    }
}
