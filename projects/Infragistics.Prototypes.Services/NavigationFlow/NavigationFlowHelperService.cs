/*
 * Orders a project's screens and screen parts by how their navigation transitions link them. Each
 * view is opened detached, and its navigation transitions become connectors between ConnectedView
 * nodes. Nodes that reach each other are merged into clusters. A cluster holding the project's
 * start screen comes first; the rest are ranked by how many screens have outgoing links. Each
 * cluster is walked depth-first from an entry screen, and screens the walk doesn't reach are
 * appended by name. A private ViewContext loads files into a per-context cache and gives empty
 * layout answers to the scene graph.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Services.NavigationFlow
{
    public class NavigationFlowHelperService
    {
        #region Constants

        private const string ScreenExtension = ".screen";

        #endregion

        #region Fields

        /// <summary>
        /// Provides project opening, file opening and repository services; all loading here goes
        /// through it.
        /// </summary>
        private readonly IEnvironmentServices _environmentServices;

        #endregion

        #region Constructor

        public NavigationFlowHelperService(IEnvironmentServices environmentServices)
        {
            _environmentServices = environmentServices;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Each call makes a fresh context with an empty cache; passing one context to several flow
        /// calls lets them share its cached files.
        /// </summary>
        public IViewContext CreateContext(Project project)
        {
            return new ViewContext(_environmentServices.RepositoryServices, project);
        }

        public async Task<IList<FileDataObject<View>>> GetScreenListOrderByScreenFlow(string projectFile)
        {
            // Opens the project from its path and delegates with no view context.
            Project project = await _environmentServices.OpenProjectAsync(File.Create(projectFile), false);
            return await GetScreenListOrderByScreenFlow(project, null);
        }

        /// <summary>
        /// Example: with A-&gt;B-&gt;C, D-&gt;B, an isolated E, and A as start screen, cluster
        /// {A,B,C,D} comes first and yields A, B, C from the walk, then D by name; E follows as its
        /// own cluster.
        /// </summary>
        public async Task<IList<FileDataObject<View>>> GetScreenListOrderByScreenFlow(Project project, IViewContext viewContext)
        {
            List<List<ConnectedView>> screenClusters = await LoadScreens(project, viewContext);
            var orderedList = new List<ConnectedView>();

            // OrderByDescending is stable, so clusters with equal priority keep the largest-first
            // order from GetLayoutGroups.
            foreach (var screenCluster in screenClusters.OrderByDescending(l => GetClusterPriority(project, l)))
            {
                var screenToStart = GetScreenToStart(project, screenCluster);
                GetScreensFromStartScreen(screenToStart, orderedList);

                // Screens the walk couldn't reach, such as ones that only point into the cluster,
                // are appended alphabetically by file name.
                orderedList.AddRange(screenCluster.Except(orderedList).OrderBy(n => n.File.NameWithoutExtension));
            }

            return orderedList.Select(s => new FileDataObject<View>(s.File, s.View)).ToList();
        }

        #endregion

        #region Private methods

        private async Task<List<List<ConnectedView>>> LoadScreens(Project project, IViewContext viewContext)
        {
            // Only screens and screen parts take part; files that fail to open are dropped by
            // GetDataObjects.
            IList<FileDataObject<View>> fileDataObjects = await GetDataObjects(project, f => f.IsScreen || f.IsScreenPart);

            return LoadScreens(fileDataObjects, viewContext);
        }

        private List<List<ConnectedView>> LoadScreens(IList<FileDataObject<View>> fileDataObjects, IViewContext viewContext)
        {
            // Every loaded view gets a node before any transitions are parsed, so a connector can
            // target a screen later in the list; duplicate File keys would make ToDictionary
            // throw.
            Dictionary<File, ConnectedView> tempDictionary = fileDataObjects.ToDictionary(
                dataObject => dataObject.File,
                dataObject => new ConnectedView(dataObject.File, dataObject.DataObject));

            var result = new List<ConnectedView>();

            foreach (FileDataObject<View> fileDataObject in fileDataObjects)
            {
                // A screen whose transitions can't be parsed is logged and left out of the result,
                // while its node stays in the dictionary.
                try
                {
                    LoadScreen(fileDataObject.File, fileDataObject.DataObject, tempDictionary, viewContext);
                    result.Add(tempDictionary[fileDataObject.File]);
                }
                catch (Exception x)
                {
                    _Log.Debug("Unable to load screen '{0}': {1}.", fileDataObject.File, x);
                }
            }

            return GetLayoutGroups(result);
        }

        /// <summary>
        /// Each node's reachable set is merged into every existing group it overlaps, or else
        /// starts a new group; JoinGroups then fuses groups that now overlap. Example: A-&gt;B,
        /// then B, then C-&gt;B gives {A,B}, then B joins it, then {C,B} adds C, leaving one group
        /// {A,B,C}.
        /// </summary>
        private List<List<ConnectedView>> GetLayoutGroups(IEnumerable<ConnectedView> items)
        {
            var result = new List<List<ConnectedView>>();

            foreach (ConnectedView viewGroup in items)
            {
                List<INode> sequence = GetSequence(viewGroup);
                bool found = false;

                // Adds a node only once, since several sequences can contain the same node.
                Action<List<ConnectedView>, INode> action = (g, n) => {
                    if (!g.Contains(n as ConnectedView))
                        g.Add(n as ConnectedView);
                };

                foreach (var group in result)
                {
                    // A sequence overlapping several groups is added to each; JoinGroups later
                    // fuses those groups.
                    if (group.Intersect(sequence).Any())
                    {
                        found = true;
                        sequence.ForEach(n => action(group, n));
                    }
                }

                if (!found)
                {
                    var group = new List<ConnectedView>();
                    sequence.ForEach(n => action(group, n));

                    result.Add(group);
                }
            }

            result = JoinGroups(result);

            // Largest groups first; this order is the tie-break for cluster priority.
            return result.OrderByDescending(g => g.Count).ToList();
        }

        /// <summary>
        /// A cluster holding the start screen outranks all others via Int32.MaxValue. Otherwise the
        /// rank counts screens with at least one outgoing connector, so A-&gt;B-&gt;C scores 2,
        /// since C has none.
        /// </summary>
        private int GetClusterPriority(Project project, IEnumerable<ConnectedView> screenCluster)
        {
            var cluster = screenCluster.ToList();

            if (cluster.Any(s => project.IsStartScreen(s.File)))
                return Int32.MaxValue;

            return cluster.Count(v => v.Connectors.Count > 0);
        }

        /// <summary>
        /// Picks the start screen if present. Otherwise it takes the first screen that links out
        /// but is not linked to from within the cluster, and otherwise the first screen. Every
        /// cluster holds at least its seed node, so First never sees an empty list.
        /// </summary>
        private ConnectedView GetScreenToStart(Project project, IList<ConnectedView> screenCluster)
        {
            ConnectedView screenToStart = screenCluster.FirstOrDefault(s => project.IsStartScreen(s.File));
            if (screenToStart != null)
                return screenToStart;

            foreach (var view in screenCluster)
            {
                // For A->B, B->A neither screen is a root, so the fallback to the first screen
                // applies.
                if (view.Connectors.Any() && !screenCluster.SelectMany(sc => sc.Connectors).Any(c => c.TargetScreen == view))
                {
                    return view;
                }
            }

            return screenCluster.First();
        }

        /// <summary>
        /// Pre-order depth-first walk: each screen is appended before its targets, targets follow
        /// connector order, and listed screens are skipped so cycles end. Recursion depth grows
        /// with the longest chain.
        /// </summary>
        private void GetScreensFromStartScreen(ConnectedView screenToStart, List<ConnectedView> currentList)
        {
            currentList.Add(screenToStart);

            foreach (var conn in screenToStart.Connectors)
            {
                ConnectedView target = conn.TargetScreen;
                if (!currentList.Contains(target))
                {
                    GetScreensFromStartScreen(target, currentList);
                }
            }
        }

        /// <summary>
        /// Targets are matched by full name against loaded files only, so navigation to a screen
        /// that wasn't loaded adds no connector.
        /// </summary>
        private void LoadScreen(File file, View view, Dictionary<File, ConnectedView> tempDictionary, IViewContext viewContext)
        {
            // Navigation flow is based on screens' transitions so we need to parse all transition from view
            var document = new DataDocument(view);
            var sceneGraph = new SceneGraph(document, viewContext);

            IEnumerable<SceneTransition> transitions = sceneGraph.GetTransitions().Where(t => t.IsNavigation);

            // Based on the path create view's connectors
            ConnectedView viewWrapper = tempDictionary[file];
            foreach (var transition in transitions)
            {
                var target = transition.Target as NavigateTarget;

                if (target != null)
                {
                    DocRef screen = target.Screen;
                    var pair = tempDictionary
                        .FirstOrDefault(p => p.Key.Content.FullName == screen.FullName);
                    // Computed before any connector is added for this transition, so repeated
                    // transitions to one screen give a single connector.
                    bool allNotTargeting = viewWrapper.Connectors.All(c => c.TargetScreen.File.Content != screen);

                    // FirstOrDefault yields the default pair, with null key and value, when no
                    // loaded file matches.
                    if (!pair.Equals(default(KeyValuePair<File, ConnectedView>)))
                    {
                        // Skips navigation from a screen to itself.
                        if (allNotTargeting && screen != viewWrapper.File.Content)
                        {
                            var connector = new Connector {
                                SourceScreen = viewWrapper,
                                TargetScreen = pair.Value
                            };

                            viewWrapper.Connectors.Add(connector);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects every node reachable through Connectors, starting node first, in depth-first
        /// order; edges into notIncludedTargets are not followed.
        /// </summary>
        private static List<INode> GetSequence(INode node, List<INode> notIncludedTargets = null)
        {
            var result = new List<INode>();
            GetSequence(node, ref result, notIncludedTargets);

            return result;
        }

        private static void GetSequence(INode node, ref List<INode> sequence, List<INode> notIncludedTargets = null)
        {
            // The visited check also ends cycles: A->B->A stops when A is met again.
            if (!sequence.Contains(node))
            {
                sequence.Add(node);

                foreach (var edge in node.Connectors)
                {
                    // True when there is no exclusion list or the target is not in it.
                    if ((notIncludedTargets != null && !notIncludedTargets.Contains(edge.Target)) || notIncludedTargets == null)
                    {
                        GetSequence(edge.Target, ref sequence, notIncludedTargets);
                    }
                }
            }
        }

        /// <summary>
        /// Opens matching files one at a time; a file that throws or doesn't open as a View is
        /// skipped, so the result can be shorter than the file list.
        /// </summary>
        private async Task<IList<FileDataObject<View>>> GetDataObjects(Project project, Func<File, bool> filter)
        {
            var result = new List<FileDataObject<View>>();

            foreach (File file in project.EnumerateFiles(filter))
            {
                View view = null;
                try
                {
                    view = await _environmentServices.OpenAsync(file, RepositoryOptions.Detached) as View;
                }
                catch (Exception ex)
                {
                    _Log.Debug("Unable to open file '{0}': {1}.", file, ex);
                }

                if (view != null)
                    result.Add(new FileDataObject<View>(file, view));
            }

            return result;
        }

        // http://stackoverflow.com/questions/1255115/find-a-chain-of-items-in-a-list-of-sublist-objects-using-linq#answer-1260199
        private static List<List<T>> JoinGroups<T>(IEnumerable<List<T>> groups)
        {
            // Merges overlapping groups transitively: an incoming group absorbs every joined group
            // it shares an item with, those are removed, and it is added in their place. Incoming
            // lists are extended in place. Example: joined {A,B} and {C,D}, incoming {B,C} becomes
            // {B,C,A,D} and replaces both.
            var joinedGroups = new List<List<T>>();

            foreach (List<T> g in groups)
            {
                bool found = false;
                var foundLists = new List<List<T>>();

                foreach (List<T> group in joinedGroups)
                {
                    if (g.Intersect(group).Any())
                    {
                        found = true;
                        foundLists.Add(group);
                    }
                }

                if (found)
                {
                    foundLists.ForEach(cw => {
                        cw.ForEach(item => {
                            if (!g.Contains(item))
                                g.Add(item);
                            // Runs once per item; after the first call the group is gone and later
                            // calls remove nothing.
                            joinedGroups.Remove(cw);
                        });
                    });
                }

                joinedGroups.Add(g);
            }

            return joinedGroups;
        }

        #endregion

        #region Inner Classes

        /// <summary>
        /// Lets scene graphs be built without a rendered view: referenced files are loaded into a
        /// cache and layout queries get empty answers.
        /// </summary>
        private class ViewContext : IViewContext, IVisualContext
        {
            #region Fields

            /// <summary>
            /// Guarded by locks because load continuations can run on other threads.
            /// </summary>
            private readonly Dictionary<DocRef, DataObject> _fileCache;
            
            private readonly IRepositoryServices _repositoryServices;
            private readonly Project _project;
            #endregion

            #region Constructor

            public ViewContext(IRepositoryServices repositoryServices, Project project)
            {
                _fileCache = new Dictionary<DocRef, DataObject>();
                _repositoryServices = repositoryServices;
                _project = project;
            }

            #endregion

            #region IViewContext Members

            /// <summary>
            /// URL navigation and layout updates are ignored.
            /// </summary>
            public void OpenUrl (Uri url)
            {
                
            }

            public void UpdateLayout()
            {
                
            }

            public Task<DataObject> LoadFile(DocRef reference)
            {
                // References without a root path resolve against the project folder; the rooted
                // reference is also the cache key.
                if (string.IsNullOrEmpty(reference.RootPath))
                    reference = new DocRef(reference.Source, _project.ProjectFolder.FullName);

                return _repositoryServices.LoadAsync(reference, RepositoryOptions.Detached)
                    .ContinueWith(r => {
                                      // A faulted or canceled load yields null, which is returned
                                      // without caching.
                                      DataObject dataObject = (r.Status == TaskStatus.RanToCompletion) ? r.Result.DataObject : null;

                                      if (dataObject != null)
                                      {
                                          lock (_fileCache)
                                          {
                                              DataObject owner;
                                              // If another load of the same reference finished
                                              // first, its object is returned instead, so callers
                                              // share one instance per reference.
                                              if (!_fileCache.TryGetValue(reference, out owner))
                                                  _fileCache.Add(reference, dataObject);
                                              else
                                                  dataObject = owner;
                                          }
                                      }

                                      return dataObject;
                                  }, TaskContinuationOptions.ExecuteSynchronously);
            }

            /// <summary>
            /// Reports no stale entries.
            /// </summary>
            public IEnumerable<DocRef> VerifyCache()
            {
                yield break;
            }

            /// <summary>
            /// The next completed load for this reference is cached anew.
            /// </summary>
            public void InvalidateCachedFile(DocRef reference)
            {
                lock (_fileCache)
                {
                    _fileCache.Remove(reference);
                }
            }

            #endregion

            #region IVisualContext Members

            /// <summary>
            /// No layout exists here, so bounds, positions and transforms come back empty, zero or
            /// null.
            /// </summary>
            Rect IVisualContext.GetBounds(ViewElement element, ViewElement relativeTo)
            {
                return new Rect();
            }

            Point IVisualContext.GetPosition(ViewElement element, ViewElement relativeTo)
            {
                return new Point();
            }

            ITransform IVisualContext.GetTransform(ViewElement fromElement, ViewElement toElement)
            {
                return null;
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Debug-level logger for files and screens that fail to open or parse; such failures are
        /// logged and skipped, not rethrown.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        private static readonly ILog _Log = LogFactory.GetLogger(typeof (NavigationFlowHelperService));
    }
}
