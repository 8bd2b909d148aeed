namespace Infragistics.Prototypes.Services.Export
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Interactions;

    /// <summary>
    /// Builds the states ordering list.
    /// </summary>
    public class SceneTreeBuilder
    {
        /// <summary>
        /// Gets the navigation and disconnected transitions.
        /// </summary>
        /// <value>The navigation and disconnected transitions.</value>
        private static Func<SceneTransition, bool> NavigationAndDisconnectedTransitions
        {
            get
            {
                // Forward transitions plus Disconnect transitions. Used only to discover
                // disconnected states.
                return transition => NavigationTransitions(transition) || transition.Kind == TransitionKind.Disconnected;
            }
        }

        /// <summary>
        /// Gets the navigation transitions.
        /// </summary>
        /// <value>The navigation transitions.</value>
        private static Func<SceneTransition, bool> NavigationTransitions
        {
            // Only forward transitions become tree edges.
            get { return transition => transition.IsForward; }
        }

        /// <summary>
        /// Gets the disconnected states. Transitions are ignored.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="viewContext">The view context.</param>
        /// <returns>The disconnected states.</returns>
        public List<SceneTreeItem> GetDisconnectedStates(View page, IViewContext viewContext)
        {
            List<SceneTreeItem> disconnectedStates = new List<SceneTreeItem>();
            SceneGraph sceneGraph = new SceneGraph(new DataDocument(page.OwnerView), viewContext);

            // The walk starts at the page's default scene, which is itself never added to the
            // result.
            LoadDisconnectedState(sceneGraph, new SceneTreeItem { Item = page.DefaultScene }, disconnectedStates);
            return disconnectedStates;
        }

        /// <summary>
        /// Gets the scene tree.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="context">The context.</param>
        /// <returns>Tree of states.</returns>
        public SceneTreeItem GetSceneTree(View page, IViewContext context)
        {
            // The default scene is the root, so its Parent and Transition stay null.
            SceneTreeItem item = new SceneTreeItem { Item = page.DefaultScene };

            SceneGraph sceneGraph = new SceneGraph(new DataDocument(page.OwnerView), context);
            GetSceneTree(sceneGraph, item);

            return item;
        }

        /// <summary>
        /// Loads the state disconnected from the scene graph.
        /// </summary>
        /// <param name="sceneGraph">The scene graph.</param>
        /// <param name="root">The root.</param>
        /// <param name="disconnectedStates">The disconnected states.</param>
        private void LoadDisconnectedState(SceneGraph sceneGraph, SceneTreeItem root, List<SceneTreeItem> disconnectedStates)
        {
            SceneInstance disconnectSceneInstance = sceneGraph.GetSceneInstance(root.Item, true);
            foreach (var transition in GetTransitions(disconnectSceneInstance, NavigationAndDisconnectedTransitions))
            {
                // Skips targets already on the path to the root, so cycles terminate. A scene
                // reachable by several paths is visited once per path.
                if (IsUpInTheTree(root, transition.TargetScene))
                {
                    continue;
                }

                var item = new SceneTreeItem
                {
                    Parent = root,
                    Item = transition.TargetScene,
                    Transition = transition
                };

                // Disconnected targets are recorded and each gets its own forward subtree. The
                // walk continues through every target either way, so disconnects lying beyond
                // other transitions are found too.
                if (transition.Kind == TransitionKind.Disconnected)
                {
                    disconnectedStates.Add(item);
                    GetSceneTree(sceneGraph, item);
                }

                LoadDisconnectedState(sceneGraph, item, disconnectedStates);
            }
        }

        /// <summary>
        /// Gets the scene tree.
        /// </summary>
        /// <param name="sceneGraph">The scene graph.</param>
        /// <param name="parent">The parent.</param>
        private void GetSceneTree(SceneGraph sceneGraph, SceneTreeItem parent)
        {
            SceneInstance sceneInstance = sceneGraph.GetSceneInstance(parent.Item, true);
            foreach (var transition in GetRelevantTransitions(sceneInstance))
            {
                // The ancestor check stops recursion on cycles, but the same scene can still
                // appear on several branches.
                if (IsUpInTheTree(parent, transition.TargetScene))
                {
                    continue;
                }

                SceneTreeItem item = new SceneTreeItem
                            {
                                Parent = parent,
                                Item = transition.TargetScene,
                                Transition = transition
                            };

                // The child is added before recursing, so children keep the order of the
                // transitions.
                parent.Children.Add(item);

                GetSceneTree(sceneGraph, item);
            }
        }

        /// <summary>
        /// Gets the relevant states.
        /// </summary>
        /// <param name="scene">The scene.</param>
        /// <returns>List of relevant scenes.</returns>
        static IEnumerable<SceneTransition> GetRelevantTransitions(SceneInstance scene)
        {
            return GetTransitions(scene, NavigationTransitions);
        }

        private static IList<SceneTransition> GetTransitions(SceneInstance scene, Func<SceneTransition, bool> filter)
        {
            // Keeps one transition per TargetScene. It prefers a to-scene transition whose
            // DefaultTargetStateName equals the target's Title, and otherwise takes the first.
            return scene.GetTransitions(false)
                .Where(filter)
                .GroupBy(x => x.TargetScene)
                .Select(g => g.FirstOrDefault(s => s.IsToScene && s.DefaultTargetStateName == s.TargetScene.Title) ?? g.First())
                .ToList();
        }

        /// <summary>
        /// Determines whether is up in the tree, ie. scene found in ancestor scene parent.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="scene">The scene.</param>
        /// <returns>
        ///   <c>true</c> if the specified parent is up in the tree [the specified parent]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsUpInTheTree(SceneTreeItem parent, Scene scene)
        {
            // Walks Parent links up to the root. The result is true if any item on the path,
            // starting with parent itself, holds scene.
            if (parent.Item == scene)
            {
                return true;
            }

            return parent.Parent != null && IsUpInTheTree(parent.Parent, scene);
        }
    }
}
