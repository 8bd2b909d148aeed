/*
 * Orders a project's screen files into one list that follows the navigation links between them.
 * Each screen file is opened, and its navigation transitions become connectors between
 * ConnectedView nodes. The nodes are then split into disjoint clusters of screens linked in either
 * direction. The cluster holding the project's start screen comes first, then the rest by how many
 * screens have outgoing links. Within each cluster, screens reachable from an entry screen come
 * first in depth-first order, then the unreached ones by name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Models.Data;
using Infragistics.Models.Injection;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Activation.Contexts;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using File = Infragistics.Prototypes.Model.Files.File;
using Project = Infragistics.Prototypes.Model.Project;

namespace Infragistics.Prototypes.Services.NavigationFlow
{
    public class NavigationFlowHelperService
    {
        /// <summary>
        /// Matched with an ordinal EndsWith against each file's Extension, so the comparison is
        /// case-sensitive.
        /// </summary>
        private const string ScreenExtension = ".screen";

        private readonly IEnvironmentServices _environmentServices;

        public NavigationFlowHelperService(IEnvironmentServices environmentServices)
        {
            _environmentServices = environmentServices;
        }

        public async Task<IList<FileDataObject<View>>> GetScreenListOrderByScreenFlow(string projectFile)
        {
            // The project is opened from its path and then passed to the Project overload, which
            // does all the ordering.
            Project project = await this._environmentServices.OpenProjectAsync(File.Create(new FileInfo(projectFile)), false);
            return await this.GetScreenListOrderByScreenFlow(project);
        }

        public async Task<IList<FileDataObject<View>>> GetScreenListOrderByScreenFlow(Project project)
        {
            List<List<ConnectedView>> applicationLayouts = await this.LoadScreens(project);

            List<ConnectedView> sequenceScreenList = new List<ConnectedView>();
            // OrderByDescending is a stable sort, so clusters with equal priority keep the
            // largest-first order given by GetLayoutGroups.
            foreach (List<ConnectedView> layout in applicationLayouts.OrderByDescending(l => GetClusterPriority(project, l)))
            {
                // This appends every screen reachable from the entry screen, in depth-first order,
                // to the shared result list.
                this.GetScreensFromStartScreen(this.GetScreenToStart(project, layout), sequenceScreenList);
                // Screens in the cluster that the traversal never reached are appended next,
                // sorted by file name without extension.
                sequenceScreenList.AddRange(layout.Except(sequenceScreenList).OrderBy(n => n.File.NameWithoutExtension));
            }

            return sequenceScreenList.Select(s => new FileDataObject<View>(s.File, s.View)).ToList();
        }

        private async Task<List<List<ConnectedView>>> LoadScreens(Project project)
        {
            var fileDataObjects = await GetDataObjects(project, f => f.Extension.EndsWith(ScreenExtension, System.StringComparison.Ordinal));

            return LoadScreens(fileDataObjects);
        }

        /// <summary>
        /// Each screen's reachable set is merged into every existing group it overlaps. For
        /// example, with A→B and C→B, item A creates the group {A,B}, and C's set {C,B} overlaps
        /// it, giving {A,B,C}. The result is the clusters of screens linked in either direction.
        /// </summary>
        private List<List<ConnectedView>> GetLayoutGroups(IEnumerable<ConnectedView> items)
        {
            List<List<ConnectedView>> layoutGroups = new List<List<ConnectedView>>();

            foreach (ConnectedView item in items)
            {
                System.Action<List<ConnectedView>, INode> action = (g, n) =>
                {
                    if (!g.Contains((ConnectedView)n))
                    {
                        g.Add((ConnectedView)n);
                    }
                };

                // The screen itself plus every screen it can reach through connectors.
                List<INode> screenSequence = GetSequence(item);

                bool containsInGroup = false;

                // One sequence can overlap several groups and is then added to each of them. This
                // leaves groups that share screens, which the JoinGroups call below merges.
                foreach (var group in layoutGroups)
                {
                    if (group.Intersect(screenSequence).Any())
                    {
                        containsInGroup = true;
                        screenSequence.ForEach(n => action(group, n));
                    }
                }

                if (!containsInGroup)
                {
                    List<ConnectedView> group = new List<ConnectedView>();
                    screenSequence.ForEach(n => action(group, n));
                    layoutGroups.Add(group);
                }
            }

            layoutGroups = JoinGroups<ConnectedView>(layoutGroups);

            // The largest clusters come first. This order is only a tie-breaker, because the
            // caller sorts again by priority.
            return layoutGroups.OrderByDescending(g => g.Count).ToList();
        }

        private async Task<IList<FileDataObject<View>>> GetDataObjects(Project project, System.Func<File, bool> filter)
        {
            var views = new List<FileDataObject<View>>();

            foreach (File file in project.EnumerateFiles(filter))
            {
                try
                {
                    // The opened object is cast with `as`, so a file that opens as something other
                    // than a View is stored with a null view. A file whose open throws is skipped.
                    var viewDoumentObject = await _environmentServices.OpenAsync(file, RepositoryOptions.Detached);
                    views.Add(new FileDataObject<View>(file, viewDoumentObject as View));
                }
                catch (System.Exception) { }
            }

            return views;
        }

        private List<List<ConnectedView>> LoadScreens(IList<FileDataObject<View>> fileDataObjects)
        {
            // ToDictionary throws if two data objects share a File key. The map lets LoadScreen
            // resolve navigation targets to their nodes.
            var tempDictionary = fileDataObjects.ToDictionary(dataObject => dataObject.File, 
                                                              dataObject => new ConnectedView(dataObject.File, dataObject.DataObject));

            foreach (var dataObject in fileDataObjects)
            {
                // If one screen fails to parse, that screen keeps only the connectors added before
                // the failure, and the other screens still load.
                try
                {
                    LoadScreen(dataObject.File, dataObject.DataObject, tempDictionary);
                }
                catch (System.Exception) { }
            }

            return GetLayoutGroups(tempDictionary.Values.ToList());
        }

        /// <summary>
        /// Recursive depth-first walk that appends the start screen unconditionally. Each target is
        /// visited only if it is not already in the list, which stops cycles such as A→B→A.
        /// </summary>
        private void GetScreensFromStartScreen(ConnectedView screenToStart, List<ConnectedView> currentList)
        {
            currentList.Add(screenToStart);

            foreach (Connector connector in screenToStart.Connectors)
            {
                if (!currentList.Contains(connector.TargetScreen))
                {
                    this.GetScreensFromStartScreen(connector.TargetScreen, currentList);
                }
            }
        }

        private int GetClusterPriority(Project project, IEnumerable<ConnectedView> screenCluster)
        {
            var cluster = screenCluster.ToList();
            // A cluster containing the project's start screen gets int.MaxValue, so it always
            // sorts first.
            if (cluster.Any(s => project.IsStartScreen(s.File)))
            {
                return int.MaxValue;
            }

            // Otherwise the priority is the number of screens with outgoing links. For example, a
            // cluster of 3 screens where 2 have connectors gets 2.
            return cluster.Count(v => v.Connectors.Count > 0);
        }

        /// <summary>
        /// Picks the entry screen for the traversal. A marked start screen wins. Otherwise the
        /// first screen that has outgoing connectors but no incoming ones inside the cluster is
        /// used.
        /// </summary>
        private ConnectedView GetScreenToStart(Project project, IList<ConnectedView> screenCluster)
        {
            var startScreen = screenCluster.FirstOrDefault(s => project.IsStartScreen(s.File));
            if (startScreen != null)
            {
                return startScreen;
            }

            foreach (var view in screenCluster)
            {
                if (view.Connectors.Any()
                && !screenCluster.SelectMany(sc => sc.Connectors).Any(c => c.TargetScreen == view))
                {
                    return view;
                }
            }

            // Reached when no screen qualifies, as in a pure cycle or a single unlinked screen.
            // Clusters are never empty, because each includes the item that created it.
            return screenCluster.First();
        }

        private static void LoadScreen(File file, 
                                        View view,
                                        Dictionary<File, ConnectedView> tempDictionary)
        {
            DataDocument document = new DataDocument(view);
            SceneGraph sceneGraph = new SceneGraph(document);
            // Only navigation transitions become connectors.
            IEnumerable<SceneTransition> sceneTransitions = sceneGraph.GetTransitions().Where(t => t.IsNavigation);
            var screenConnectedView = tempDictionary[file];
            foreach (SceneTransition transition in sceneTransitions)
            {
                var target = transition.Target as NavigateTarget;

                if (target != null)
                {
                    var screen = target.Screen;
                    // The target screen is matched to a loaded file by the content's FullName. If
                    // nothing matches, FirstOrDefault yields the default pair, which the check
                    // below rejects.
                    var pair = tempDictionary.FirstOrDefault(p => p.Key.Content.FullName == screen.FullName);

                    // True when no existing connector already points at this target, so repeated
                    // links to the same screen add only one connector.
                    bool isMissingTargetFound = screenConnectedView.Connectors.All(c => c.TargetScreen.File.Content != screen);
                    if (!pair.Equals(default(KeyValuePair<File, ConnectedView>)))
                    {
                        // Self-navigation is ignored, so a screen never becomes its own connector
                        // target.
                        if (isMissingTargetFound && screen != screenConnectedView.File.Content)
                        {
                            Connector connector = new Connector
                            {
                                SourceScreen = screenConnectedView,
                                TargetScreen = pair.Value
                            };

                            screenConnectedView.Connectors.Add(connector);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the node and everything reachable from it. Any node in notIncludedTargets is not
        /// followed as a connector target.
        /// </summary>
        private static List<INode> GetSequence(INode node, List<INode> notIncludedTargets = null)
        {
            List<INode> sequence = new List<INode>();
            GetSequence(node, ref sequence, notIncludedTargets);

            return sequence;
        }

        private static void GetSequence(INode node, ref List<INode> sequence, List<INode> notIncludedTargets = null)
        {
            // The Contains check keeps cycles from recursing forever and lists each node once.
            if (!sequence.Contains(node))
            {
                sequence.Add(node);

                foreach (IEdge connector in node.Connectors)
                {
                    if ((notIncludedTargets != null && !notIncludedTargets.Contains(connector.Target)) || notIncludedTargets == null)
                    {
                        GetSequence(connector.Target, ref sequence, notIncludedTargets);
                    }
                }
            }
        }

        /// <summary>
        /// Merges overlapping groups in one pass and keeps joinedGroups pairwise disjoint. Each
        /// incoming group absorbs every joined group it overlaps, and those joined groups are
        /// removed. The input lists themselves are extended in place.
        /// </summary>
        private static List<List<T>> JoinGroups<T>(IEnumerable<List<T>> groups)
        {
            List<List<T>> joinedGroups = new List<List<T>>();

            foreach (var g in groups)
            {
                var currentCopy = g;
                bool containsInGroup = false;
                var joiningGroups = new List<List<T>>();
                foreach (var group in joinedGroups)
                {
                    if (currentCopy.Intersect(group).Any())
                    {
                        containsInGroup = true;
                        joiningGroups.Add(group);
                    }
                }

                if (containsInGroup)
                {
                    System.Action<List<T>> joinGroups = cw =>
                    {
                        cw.ForEach(item =>
                        {
                            if (!currentCopy.Contains(item))
                            {
                                currentCopy.Add(item);
                            }

                            // This runs once per item, but removing an already removed group has
                            // no effect.
                            joinedGroups.Remove(cw);
                        });
                    };
                    joiningGroups.ForEach(joinGroups);
                }

                // The grown group now holds the union of itself and all the groups it overlapped,
                // so it overlaps none of the remaining ones.
                joinedGroups.Add(currentCopy);
            }


            return joinedGroups;
        }
    }
}
